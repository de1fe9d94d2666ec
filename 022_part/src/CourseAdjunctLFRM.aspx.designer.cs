public partial class Course_CourseAdjunctLFRM
{
    protected global::System.Web.UI.WebControls.Button btnAddSCORM;
    protected global::System.Web.UI.WebControls.Button btnDel;
    protected global::System.Web.UI.WebControls.GridView gvCourseAdjunct;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
