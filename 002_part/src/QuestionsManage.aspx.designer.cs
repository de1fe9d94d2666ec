public partial class Knowledge_GradeManage {
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    
    protected global::System.Web.UI.WebControls.Button btnAdd;
    
    protected global::System.Web.UI.WebControls.GridView gvGrade;
    
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
    
    protected global::System.Web.UI.WebControls.Panel panelGrid;
    
    protected global::System.Web.UI.WebControls.Label lblNav;
    
    protected global::System.Web.UI.WebControls.Button btnSave;
    
    protected global::System.Web.UI.WebControls.Button btnAddGoOn;
    
    protected global::System.Web.UI.WebControls.Button btnReturn;
    
    protected global::System.Web.UI.WebControls.Label lblRank;
    
    protected global::System.Web.UI.WebControls.TextBox txtName;
    
    protected global::System.Web.UI.WebControls.Label lblLowLimit;
    
    protected global::System.Web.UI.WebControls.TextBox txtHighLimit;
    
    protected global::System.Web.UI.WebControls.Panel panelAdd_Edit;
    
    protected global::System.Web.UI.WebControls.TextBox txtClassID;
    
    protected global::System.Web.UI.WebControls.TextBox txtProductID;
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
