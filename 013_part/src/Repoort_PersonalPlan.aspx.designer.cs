public partial class Repoort_PersonalPlan
{
    protected global::System.Web.UI.WebControls.GridView gvTrainingPlan;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
