public partial class Usercenter_UserFP
{
    protected global::System.Web.UI.HtmlControls.HtmlInputText userName;
    protected global::System.Web.UI.WebControls.DropDownList ddlIssue;
    protected global::System.Web.UI.HtmlControls.HtmlInputText userPassword;
    protected global::System.Web.UI.WebControls.Label lblTeext;
    protected global::System.Web.UI.WebControls.Button btnOK;
}
