public partial class ExamMIntro
{
    protected global::System.Web.UI.WebControls.Label lblEExam;
    protected global::System.Web.UI.WebControls.Label lblAloneExam;
    protected global::System.Web.UI.DataVisualization.Charting.Chart ChartMonthExamNum;
    protected global::System.Web.UI.DataVisualization.Charting.Chart ChartExamType;
}
