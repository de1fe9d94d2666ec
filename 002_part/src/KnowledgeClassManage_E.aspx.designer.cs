public partial class KnowledgeClassManage_E
{
    protected global::System.Web.UI.WebControls.XmlDataSource XmlDataSource1;
    protected global::System.Web.UI.WebControls.TreeView tree;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerAll;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerShow;
    protected global::System.Web.UI.WebControls.TextBox txtClassName;
}
