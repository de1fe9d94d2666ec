public partial class UserInfo_userEFRM
{
    protected global::System.Web.UI.WebControls.HiddenField hideId;
    protected global::System.Web.UI.WebControls.TextBox txtLoginName;
    protected global::System.Web.UI.WebControls.TextBox txtCName;
    protected global::System.Web.UI.WebControls.DropDownList ddlSex;
    protected global::System.Web.UI.WebControls.RadioButton rbtnActive;
    protected global::System.Web.UI.WebControls.RadioButton rbtnDeActive;
    protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
    protected global::System.Web.UI.WebControls.TreeView TreeView1;
    protected global::System.Web.UI.WebControls.Label lblPosition;
    protected global::System.Web.UI.WebControls.Label lblPositionId;
}
