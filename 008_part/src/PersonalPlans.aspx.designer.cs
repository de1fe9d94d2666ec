public partial class Plan_PersonalPlans
{
    protected global::System.Web.UI.WebControls.Label lblnum;
    protected global::System.Web.UI.WebControls.TextBox txtName;
    protected global::System.Web.UI.WebControls.GridView gvTrainingPlan;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
