public partial class Repoort_AbilityTrend
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divs;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divone;
    protected global::System.Web.UI.DataVisualization.Charting.Chart Chart1;
}
