public partial class UserControl_ChooseUserAdvance
{
    protected global::System.Web.UI.WebControls.XmlDataSource XmlDataSource1;
    protected global::System.Web.UI.WebControls.TreeView tree;
    protected global::System.Web.UI.WebControls.ListBox lstLeftList;
    protected global::System.Web.UI.WebControls.ListBox lstRightList;
    protected global::System.Web.UI.WebControls.Label lblErr;
    protected global::System.Web.UI.WebControls.Button btnSave;
    protected global::System.Web.UI.WebControls.Button btnReturn;
}
