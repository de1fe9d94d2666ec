public partial class Exam_AbleExamProfileLFRM
{
    protected global::System.Web.UI.WebControls.DropDownList ddlAble;
    protected global::System.Web.UI.WebControls.DropDownList ddlExam;
    protected global::System.Web.UI.DataVisualization.Charting.Chart LineChart1;
}
