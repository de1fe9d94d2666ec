public partial class SysManage_UrgePlan
{
    protected global::System.Web.UI.WebControls.DropDownList ddlist;
    protected global::System.Web.UI.WebControls.Button btnUrge;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl yi;
    protected global::System.Web.UI.WebControls.GridView gvLicense;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerAll;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerShow;
    protected global::System.Web.UI.WebControls.TextBox tbxMess;
}
