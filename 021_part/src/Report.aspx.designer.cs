public partial class Knowledge_Report
{
    protected global::System.Web.UI.DataVisualization.Charting.Chart ChartVCount;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl nodata;
}
