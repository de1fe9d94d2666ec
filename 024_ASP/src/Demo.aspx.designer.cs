public partial class Demo
{
    protected global::System.Web.UI.WebControls.GridView GridView1;
    protected global::System.Web.UI.WebControls.Button Button1;
    protected global::System.Web.UI.WebControls.Image Image1;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
