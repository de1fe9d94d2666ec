public partial class SysManage_AfficheAddEFRM
{
    protected global::System.Web.UI.WebControls.TextBox txtTitle;
    protected global::System.Web.UI.HtmlControls.HtmlTextArea txtContent;
    protected global::System.Web.UI.WebControls.TextBox txtPublisher;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtMatureTime;
    protected global::System.Web.UI.WebControls.TextBox txtRemark;
}
