public partial class Plan_ApprovalPlan
{
    protected global::System.Web.UI.WebControls.Button btnArtRefresh;
    protected global::System.Web.UI.WebControls.Button btnBatch;
    protected global::System.Web.UI.WebControls.Button btnBatchNo;
    protected global::System.Web.UI.WebControls.TextBox txtName;
    protected global::System.Web.UI.WebControls.DropDownList ddlState;
    protected global::System.Web.UI.WebControls.GridView gvApplyPlan;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
    protected global::System.Web.UI.WebControls.TextBox txtCause;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divNum;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerAll;
}
