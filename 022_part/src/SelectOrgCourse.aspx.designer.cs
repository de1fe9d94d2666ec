public partial class Course_SelectOrgCourse
{
    protected global::System.Web.UI.WebControls.RadioButtonList rbtnListCourseType;
    protected global::System.Web.UI.WebControls.Label lblPositionId;
    protected global::System.Web.UI.WebControls.Label lblPosition;
    protected global::System.Web.UI.WebControls.ListBox lstRightList;
    protected global::System.Web.UI.WebControls.ListBox lstLeftList;
    protected global::System.Web.UI.WebControls.TextBox txtCourseName;
    protected global::System.Web.UI.WebControls.TreeView TreeView1;
    protected global::System.Web.UI.HtmlControls.HtmlTable tableCourse;
}
