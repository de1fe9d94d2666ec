public partial class UserControl_ChooseUser
{
    protected global::System.Web.UI.WebControls.TreeView TreeView1;
    protected global::System.Web.UI.WebControls.TextBox txtUserName;
    protected global::System.Web.UI.WebControls.TextBox txtLoginName;
    protected global::System.Web.UI.WebControls.TextBox txtNum;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivGrid;
    protected global::System.Web.UI.WebControls.GridView gvUser;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
    protected global::System.Web.UI.WebControls.ListBox lsSelectUser;
    protected global::System.Web.UI.WebControls.Label lblErr;
    protected global::System.Web.UI.WebControls.Button btnSave;
    protected global::System.Web.UI.WebControls.Button btnReturn;
}
