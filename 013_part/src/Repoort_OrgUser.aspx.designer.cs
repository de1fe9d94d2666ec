public partial class Repoort_OrgUser
{
    protected global::System.Web.UI.WebControls.Label lblnum;
    protected global::System.Web.UI.WebControls.Label lblAllUser;
    protected global::System.Web.UI.WebControls.Label lblActiveUser;
    protected global::System.Web.UI.WebControls.DropDownList ddlTree;
    protected global::System.Web.UI.WebControls.GridView gvOrg;
}
