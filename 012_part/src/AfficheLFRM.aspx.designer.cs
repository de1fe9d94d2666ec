public partial class SysManage_AfficheLFRM
{
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtinfo;
    protected global::System.Web.UI.WebControls.Button btnDel;
    protected global::System.Web.UI.WebControls.GridView gvAffiche;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
