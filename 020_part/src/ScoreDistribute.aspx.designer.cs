public partial class Exam_ScoreDistribute
{
    protected global::System.Web.UI.DataVisualization.Charting.Chart Chart1;
}
