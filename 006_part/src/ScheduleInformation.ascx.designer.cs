public partial class UserControls_ScheduleInformation
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl tab;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divt;
    protected global::System.Web.UI.WebControls.DataList dlone;
    protected global::System.Web.UI.WebControls.TextBox tbxcoten;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divNum;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerAll;
}
