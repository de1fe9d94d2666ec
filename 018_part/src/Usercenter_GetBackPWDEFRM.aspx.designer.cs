public partial class Usercenter_GetBackPWDEFRM
{
    protected global::System.Web.UI.WebControls.HiddenField hfo;
    protected global::System.Web.UI.WebControls.DropDownList ddlIssue;
    protected global::System.Web.UI.WebControls.TextBox txtAnswer;
    protected global::System.Web.UI.WebControls.Button btnSave;
}
