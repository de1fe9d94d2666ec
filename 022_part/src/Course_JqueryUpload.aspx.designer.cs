public partial class Course_JqueryUpload
{
    protected global::System.Web.UI.WebControls.HiddenField hideCourseId;
}
