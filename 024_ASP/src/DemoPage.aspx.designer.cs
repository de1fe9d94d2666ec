public partial class DemoPage
{
    protected global::System.Web.UI.WebControls.TreeView TreeView1;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
