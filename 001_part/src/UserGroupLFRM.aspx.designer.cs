public partial class Authority_UserGroupLFRM
{
    protected global::System.Web.UI.WebControls.GridView gvUserGroup;
    protected global::System.Web.UI.WebControls.Button btnDel;
}
