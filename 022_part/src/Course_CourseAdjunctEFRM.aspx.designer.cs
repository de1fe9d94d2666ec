public partial class Course_CourseAdjunctEFRM
{
    protected global::System.Web.UI.WebControls.DropDownList ddlCourseID;
    protected global::System.Web.UI.WebControls.TextBox txtName;
}
