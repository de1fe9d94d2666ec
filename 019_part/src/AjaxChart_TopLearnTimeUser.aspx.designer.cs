public partial class AjaxChart_TopLearnTimeUser
{
    protected global::System.Web.UI.DataVisualization.Charting.Chart ChartTopLearnTime;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
