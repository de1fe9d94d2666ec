public partial class Course_CoursePreview
{
    protected global::System.Web.UI.WebControls.Label lblCouseName;
    protected global::System.Web.UI.WebControls.Label lblIsCanApply;
    protected global::System.Web.UI.WebControls.Label lblIsExam;
    protected global::System.Web.UI.WebControls.Label lblMin;
    protected global::System.Web.UI.WebControls.Label lblTypeName;
    protected global::System.Web.UI.HtmlControls.HtmlImage imgView;
    protected global::System.Web.UI.WebControls.Label lblTNum;
    protected global::System.Web.UI.WebControls.Label lblTNum1;
    protected global::System.Web.UI.WebControls.Label lblTNum2;
    protected global::System.Web.UI.WebControls.Label lblTNum3;
    protected global::System.Web.UI.WebControls.Label lblTNum4;
    protected global::System.Web.UI.WebControls.Label lblTNum5;
    protected global::System.Web.UI.WebControls.GridView gvCourseAdjunct;
}
