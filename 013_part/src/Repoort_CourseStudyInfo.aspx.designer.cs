public partial class Repoort_CourseStudyInfo
{
    protected global::System.Web.UI.WebControls.Label lblnum;
    protected global::System.Web.UI.WebControls.TextBox txtCourseName;
    protected global::System.Web.UI.WebControls.TextBox txtUserName;
    protected global::System.Web.UI.WebControls.GridView gvAchievement;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
