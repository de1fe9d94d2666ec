public partial class UserControls_SurveyMsInfo
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl tab;
    protected global::System.Web.UI.WebControls.DataList dlone;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divt;
}
