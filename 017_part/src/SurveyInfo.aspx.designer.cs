public partial class Survey_SurveyInfo
{
    protected global::System.Web.UI.WebControls.Label lblTheme;
    protected global::System.Web.UI.WebControls.Label lbltime;
    protected global::System.Web.UI.WebControls.DataList dataListOne;
}
