public partial class Survey_SurveyAnSelect
{
    protected global::System.Web.UI.WebControls.Label lblTheme;
    protected global::System.Web.UI.WebControls.Label lblTime;
    protected global::System.Web.UI.WebControls.Label lbly;
    protected global::System.Web.UI.WebControls.DataList dataListOne;
}
