public partial class KnowledgeClassManage_P
{
    protected global::System.Web.UI.WebControls.GridView gridView;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerAll;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerShow;
    protected global::System.Web.UI.WebControls.TextBox txtClassName;
}
