public partial class Plan_AddStepCon
{
    protected global::System.Web.UI.WebControls.DropDownList ddlActivitys;
    protected global::System.Web.UI.WebControls.DropDownList ddlConditionType;
    protected global::System.Web.UI.WebControls.TextBox txtGreaterEqual;
    protected global::System.Web.UI.WebControls.TextBox txtLessThan;
    protected global::System.Web.UI.WebControls.Label lblUnit;
    protected global::System.Web.UI.WebControls.Label lblUnit0;
}
