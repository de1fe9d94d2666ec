public partial class SysManage_loginLog
{
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtStartDate;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtEndDate;
    protected global::System.Web.UI.WebControls.GridView gvLog;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
