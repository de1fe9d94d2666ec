public partial class Knowledge_JqueryAdjunctUpload
{
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    protected global::System.Web.UI.WebControls.HiddenField hideId;
    protected global::System.Web.UI.WebControls.HiddenField hideTypeId;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
