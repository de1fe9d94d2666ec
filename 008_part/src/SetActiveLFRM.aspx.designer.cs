public partial class Plan_SetActiveLFRM
{
    protected global::System.Web.UI.WebControls.Button btnBindData;
    protected global::System.Web.UI.WebControls.GridView gvSelectedActivity;
}
