public partial class Plan_PlanTypeEFRM
{
    protected global::System.Web.UI.WebControls.TextBox txtPlanTypeName;
}
