public partial class Plan_PlanStepIntro
{
    protected global::System.Web.UI.WebControls.Button btnBindData;
    protected global::System.Web.UI.WebControls.RadioButton rbtnFool;
    protected global::System.Web.UI.WebControls.RadioButton rbtnSingle;
    protected global::System.Web.UI.WebControls.RadioButton rbtnMuti;
    protected global::System.Web.UI.WebControls.Panel PaneldlStep;
    protected global::System.Web.UI.WebControls.Panel PanelFinishCon;
    protected global::System.Web.UI.WebControls.DataList dlStep;
    protected global::System.Web.UI.WebControls.DataList dlFinishCon;
}
