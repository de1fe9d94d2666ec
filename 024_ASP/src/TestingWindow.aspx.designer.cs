public partial class TestingWindow
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
