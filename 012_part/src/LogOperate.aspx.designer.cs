public partial class SysManage_LogOperate
{
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtSTime;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtETime;
    protected global::System.Web.UI.WebControls.GridView gvLogOperate;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
