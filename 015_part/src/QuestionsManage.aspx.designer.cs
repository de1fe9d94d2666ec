public partial class Knowledge_KnowledgeList
{
    protected global::System.Web.UI.WebControls.Label lblnum;
    protected global::System.Web.UI.WebControls.DropDownList ddlFieldName;
    protected global::System.Web.UI.WebControls.TextBox txtFieldValue;
    protected global::System.Web.UI.WebControls.RadioButtonList rblStatus;
    protected global::System.Web.UI.WebControls.Panel panelGrid;
    protected global::System.Web.UI.WebControls.Panel Panel2;
    protected global::System.Web.UI.WebControls.XmlDataSource XmlDataSource1;
    protected global::System.Web.UI.WebControls.TreeView tree;
    protected global::System.Web.UI.WebControls.GridView gvKnowledge;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
    protected global::System.Web.UI.WebControls.Panel Panel1;
    protected global::System.Web.UI.WebControls.GridView gvKnowledge_P;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager1;
}
