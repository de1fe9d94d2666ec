public partial class testdiv
{
    protected global::System.Web.UI.HtmlControls.HtmlLink artDialogSkin;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
