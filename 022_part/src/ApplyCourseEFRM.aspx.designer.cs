public partial class Course_ApplyCourseEFRM
{
    protected global::System.Web.UI.WebControls.TextBox txtApplyCourseAetiology;
}
