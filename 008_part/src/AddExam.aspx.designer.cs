public partial class Plan_AddExam
{
    protected global::UserControls_SetPlanExam SetPlanExam1;
    protected global::System.Web.UI.WebControls.HiddenField hideActivityID;
    protected global::System.Web.UI.WebControls.HiddenField hidePlanID;
}
