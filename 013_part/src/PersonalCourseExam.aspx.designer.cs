public partial class Repoort_PersonalCourseExam
{
    protected global::System.Web.UI.WebControls.RadioButton rbtnMust;
    protected global::System.Web.UI.WebControls.RadioButton rbtnNotMust;
    protected global::System.Web.UI.WebControls.GridView gvAchievement;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
