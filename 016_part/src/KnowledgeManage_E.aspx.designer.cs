public partial class Knowledge_KnowledgeManage_E
{
    protected global::System.Web.UI.WebControls.Label lblNav;
    protected global::System.Web.UI.WebControls.XmlDataSource XmlDataSource1;
    protected global::System.Web.UI.WebControls.TreeView tree;
    protected global::System.Web.UI.WebControls.Panel panelGrid;
    protected global::System.Web.UI.WebControls.DropDownList ddlFieldName;
    protected global::System.Web.UI.WebControls.TextBox txtFieldValue;
    protected global::System.Web.UI.WebControls.RadioButtonList rblStatus;
    protected global::System.Web.UI.WebControls.Button btnBatchDel;
    protected global::System.Web.UI.WebControls.GridView gvKnowledge;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
    protected global::System.Web.UI.WebControls.Panel panelAdd_Edit;
    protected global::System.Web.UI.WebControls.Label lblClassName;
    protected global::System.Web.UI.WebControls.Button btnSelectClas;
    protected global::System.Web.UI.WebControls.TextBox txtClassID;
    protected global::System.Web.UI.WebControls.TextBox txtName;
    protected global::System.Web.UI.WebControls.TextBox txtKeyWord;
    protected global::System.Web.UI.WebControls.DropDownList ddlKeyWord;
    protected global::System.Web.UI.HtmlControls.HtmlTextArea txtDescription;
    protected global::System.Web.UI.WebControls.TextBox txtProductID;
    protected global::System.Web.UI.WebControls.Button btnAddGoOn;
    protected global::System.Web.UI.WebControls.Button btnUpload;
    protected global::UserControls_KnowledgeAttachment KnowledgeAttachment;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerAll;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerShow;
    protected global::System.Web.UI.WebControls.XmlDataSource XmlDataSource2;
    protected global::System.Web.UI.WebControls.TreeView TreeView1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerOKConfirm;
}
