public partial class Repoort_OrgStudyMonth
{
    protected global::System.Web.UI.WebControls.Label lblnum;
    protected global::System.Web.UI.WebControls.DropDownList ddlTree;
    protected global::System.Web.UI.WebControls.DropDownList ddlYear;
    protected global::System.Web.UI.WebControls.GridView gvOrg;
}
