public partial class UserControls_CourseLearnTime
{
    protected global::System.Web.UI.HtmlControls.HtmlTable tab;
    protected global::System.Web.UI.WebControls.GridView gvCourseTime;
}
