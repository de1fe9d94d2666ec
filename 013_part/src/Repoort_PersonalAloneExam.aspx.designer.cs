public partial class Repoort_PersonalAloneExam
{
    protected global::System.Web.UI.WebControls.GridView gvAchievement;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
