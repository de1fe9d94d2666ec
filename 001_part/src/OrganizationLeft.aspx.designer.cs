public partial class Authority_OrganizationLeft
{
    protected global::System.Web.UI.WebControls.TreeView TreeView1;
}
