public partial class UserControls_IssuesReminder
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl tab;
    protected global::System.Web.UI.WebControls.DataList dlistone;
}
