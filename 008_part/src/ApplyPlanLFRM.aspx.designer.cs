public partial class Plan_ApplyPlanLFRM
{
    protected global::System.Web.UI.WebControls.DropDownList ddlState;
    protected global::System.Web.UI.WebControls.TextBox txtName;
    protected global::System.Web.UI.WebControls.GridView gvPlan;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
