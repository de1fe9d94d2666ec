public partial class Plan_PlanPreview
{
    protected global::System.Web.UI.WebControls.GridView gvActivity;
    protected global::System.Web.UI.WebControls.Label lblPlanName;
    protected global::System.Web.UI.WebControls.Label lblBeginTime;
    protected global::System.Web.UI.WebControls.Label lblEndTime;
    protected global::System.Web.UI.WebControls.Label lblIsCanApply;
    protected global::System.Web.UI.WebControls.Label lblApplyNum;
    protected global::System.Web.UI.WebControls.Label lblStepType;
    protected global::System.Web.UI.WebControls.Label lblTypeName;
}
