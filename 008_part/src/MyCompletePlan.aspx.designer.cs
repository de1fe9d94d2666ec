public partial class Plan_MyCompletePlan
{
    protected global::System.Web.UI.WebControls.GridView gvMyPlan;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
