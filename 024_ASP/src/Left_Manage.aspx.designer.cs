public partial class Left_Manage
{
    protected global::System.Web.UI.WebControls.Label lblT;
}
