public partial class SysManage_UserTimeLimit
{
    protected global::System.Web.UI.WebControls.GridView gvUserTimeLimit;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerAll;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerShow;
    protected global::System.Web.UI.WebControls.Label lblUserid;
    protected global::UserControl_ChooseUserAdvance ChooseUserAdvance1;
}
