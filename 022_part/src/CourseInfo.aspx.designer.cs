public partial class Course_CourseInfo
{
    protected global::System.Web.UI.WebControls.Repeater rptCourseAdjunctList;
    protected global::System.Web.UI.WebControls.Image Image1;
    protected global::System.Web.UI.WebControls.Label lblName;
    protected global::System.Web.UI.WebControls.Label lblCredit;
    protected global::System.Web.UI.WebControls.Label lblIsMustExam;
    protected global::System.Web.UI.WebControls.Label lblType;
    protected global::System.Web.UI.WebControls.Label lblLessons;
    protected global::System.Web.UI.WebControls.Label lblState;
    protected global::System.Web.UI.WebControls.Label lblCost;
    protected global::System.Web.UI.WebControls.Label lblDescrip;
    protected global::System.Web.UI.WebControls.Label lblRemark;
}
