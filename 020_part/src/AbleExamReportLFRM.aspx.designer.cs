public partial class Exam_AbleExamReportLFRM
{
    protected global::System.Web.UI.WebControls.DropDownList ddlAble;
    protected global::System.Web.UI.WebControls.DropDownList ddlExam;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divs;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divone;
    protected global::System.Web.UI.DataVisualization.Charting.Chart Chart1;
}
