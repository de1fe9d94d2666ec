public partial class Plan_PlanTypeLFRM
{
    protected global::System.Web.UI.WebControls.Button btnBindData;
    protected global::System.Web.UI.WebControls.TextBox txtPlanTypetID;
    protected global::System.Web.UI.WebControls.XmlDataSource XmlDataSource1;
    protected global::System.Web.UI.WebControls.TreeView tree;
}
