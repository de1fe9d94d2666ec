public partial class Knowledge_KnowledgeTransfer_E
{
    protected global::System.Web.UI.WebControls.Label lblNav;
    protected global::System.Web.UI.WebControls.Panel panelGrid;
    protected global::System.Web.UI.WebControls.RadioButton rbtnApply;
    protected global::System.Web.UI.WebControls.GridView gvKnowledge;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
    protected global::System.Web.UI.WebControls.Panel panelAdd_Edit;
    protected global::System.Web.UI.WebControls.Label lblClassName_P;
    protected global::System.Web.UI.WebControls.Label lblClassName;
    protected global::System.Web.UI.WebControls.Button btnSelectClas;
    protected global::System.Web.UI.WebControls.TextBox txtClassID;
    protected global::System.Web.UI.WebControls.TextBox txtName;
    protected global::System.Web.UI.HtmlControls.HtmlTextArea txtDescription;
    protected global::System.Web.UI.WebControls.TextBox txtUserID;
    protected global::System.Web.UI.WebControls.TextBox txtUserName;
    protected global::System.Web.UI.WebControls.TextBox txtProductID;
    protected global::System.Web.UI.WebControls.Panel attatchList;
    protected global::System.Web.UI.WebControls.Repeater rptAttachmentList;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerAll;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerShow;
    protected global::System.Web.UI.WebControls.XmlDataSource XmlDataSource2;
    protected global::System.Web.UI.WebControls.TreeView TreeView1;
}
