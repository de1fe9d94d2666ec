public partial class Authority_UserGroupLeft
{
    protected global::System.Web.UI.WebControls.DataList dlUserGroup;
}
