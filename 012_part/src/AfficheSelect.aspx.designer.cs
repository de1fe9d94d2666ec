public partial class SysManage_AfficheSelect
{
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtinfo;
    protected global::System.Web.UI.WebControls.Label lblOne;
    protected global::System.Web.UI.WebControls.Label lbltwo;
    protected global::System.Web.UI.WebControls.DataList dlone;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divt;
    protected global::System.Web.UI.WebControls.Label lbltext;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
