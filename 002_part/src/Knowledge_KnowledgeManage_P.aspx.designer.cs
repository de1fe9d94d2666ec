public partial class Knowledge_KnowledgeTransfer_P {
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    
    protected global::System.Web.UI.WebControls.Button btnSave;
    
    protected global::System.Web.UI.WebControls.Label lblClassName_Q;
    
    protected global::System.Web.UI.WebControls.Label lblClassName;
    
    protected global::System.Web.UI.WebControls.Button btnSelectClas;
    
    protected global::System.Web.UI.WebControls.TextBox txtName;
    
    protected global::System.Web.UI.WebControls.TextBox txtDescription;
    
    protected global::System.Web.UI.WebControls.Panel panelAdd_Edit;
    
    protected global::System.Web.UI.WebControls.TreeView TreeView1;
    
    protected global::System.Web.UI.WebControls.XmlDataSource XmlDataSource2;
    
    protected global::System.Web.UI.WebControls.Button btnSelectClass;
    
    protected global::System.Web.UI.WebControls.Button btnCancel;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerShow;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerAll;
    
    protected global::System.Web.UI.WebControls.TextBox txtClassID;
    
    protected global::System.Web.UI.WebControls.TextBox txtProductID;
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
