public partial class Plan_ApplyPlanInfo
{
    protected global::System.Web.UI.WebControls.Label lblPlanName;
    protected global::System.Web.UI.WebControls.Label lblType;
    protected global::System.Web.UI.WebControls.Label lblBeginTime;
    protected global::System.Web.UI.WebControls.Label lblEndTime;
    protected global::System.Web.UI.WebControls.Label lblDescrip;
    protected global::System.Web.UI.WebControls.Label lblState;
    protected global::System.Web.UI.WebControls.Label lblIsCanApply;
    protected global::System.Web.UI.HtmlControls.HtmlTableRow trZT;
    protected global::System.Web.UI.WebControls.Label lblZT;
    protected global::System.Web.UI.HtmlControls.HtmlTableRow trYY;
    protected global::System.Web.UI.WebControls.Label lblYY;
    protected global::System.Web.UI.HtmlControls.HtmlTableRow trNYY;
    protected global::System.Web.UI.WebControls.Label lblNYY;
    protected global::System.Web.UI.WebControls.GridView gvActivity;
    protected global::System.Web.UI.WebControls.Button btnApply;
    protected global::System.Web.UI.WebControls.Button btnRegistration;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divNum;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerAll;
    protected global::System.Web.UI.WebControls.TextBox txtApplyTrainAetiology;
    protected global::System.Web.UI.WebControls.Button btnAdd;
}
