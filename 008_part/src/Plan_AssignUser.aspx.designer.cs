public partial class Plan_AssignUser
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel2;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divMain;
    protected global::System.Web.UI.WebControls.TreeView TreeView1;
    protected global::System.Web.UI.WebControls.ListBox lstWhiteList;
    protected global::System.Web.UI.WebControls.ListBox lstBlackList;
    protected global::System.Web.UI.WebControls.GridView gvUser;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerAll;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerShow;
    protected global::UserControl_ChooseUserAdvance ChooseUserWhite;
    protected global::UserControl_ChooseUserAdvance ChooseUserBlack;
}
