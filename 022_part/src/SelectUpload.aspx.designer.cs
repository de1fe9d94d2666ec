public partial class Course_SelectUpload
{
    protected global::System.Web.UI.WebControls.HiddenField hideCourseId;
}
