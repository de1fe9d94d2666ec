public partial class PersonalKnowledgeList
{
    protected global::System.Web.UI.WebControls.DropDownList ddlFieldName;
    protected global::System.Web.UI.WebControls.TextBox txtFieldValue;
    protected global::System.Web.UI.WebControls.Panel panelGrid;
    protected global::System.Web.UI.WebControls.Panel Panel2;
    protected global::System.Web.UI.WebControls.TreeView tree;
    protected global::System.Web.UI.WebControls.GridView gvKnowledge;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
    protected global::System.Web.UI.WebControls.Panel Panel1;
    protected global::System.Web.UI.WebControls.GridView gvKnowledge_P;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager1;
}
