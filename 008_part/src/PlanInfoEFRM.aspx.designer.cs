public partial class Plan_PlanInfoEFRM
{
    protected global::System.Web.UI.WebControls.DropDownList ddlPlanType;
    protected global::System.Web.UI.WebControls.RadioButtonList rblIsCanApply;
    protected global::System.Web.UI.WebControls.RadioButtonList rblState;
    protected global::System.Web.UI.WebControls.TextBox txtPlanName;
    protected global::System.Web.UI.WebControls.TextBox txtDescrip;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtBeginTime;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtEndTime;
    protected global::System.Web.UI.WebControls.TextBox txtApplyNum;
}
