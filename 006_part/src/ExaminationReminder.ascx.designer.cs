public partial class UserControls_ExaminationReminder
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl tab;
    protected global::System.Web.UI.WebControls.DataList dlistOne;
}
