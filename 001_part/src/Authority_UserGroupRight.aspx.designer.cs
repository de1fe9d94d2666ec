public partial class Authority_UserGroupRight
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.WebControls.Label lblUserGroupName;
    protected global::System.Web.UI.WebControls.DropDownList ddlModule;
    protected global::System.Web.UI.WebControls.GridView gvFuncation;
}
