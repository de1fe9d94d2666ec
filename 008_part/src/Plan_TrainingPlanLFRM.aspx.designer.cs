public partial class Plan_TrainingPlanLFRM
{
    protected global::System.Web.UI.WebControls.Label lblnum;
    protected global::System.Web.UI.WebControls.Button btnDel;
    protected global::System.Web.UI.WebControls.DropDownList ddlPlanType;
    protected global::System.Web.UI.WebControls.DropDownList ddlState;
    protected global::System.Web.UI.WebControls.TextBox txtPlanName;
    protected global::System.Web.UI.WebControls.GridView gvTrainingPlan;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
