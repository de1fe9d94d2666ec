public partial class Course_CourseTypeEFRM
{
    protected global::System.Web.UI.WebControls.TextBox txtCourseTypeName;
}
