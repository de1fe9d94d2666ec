public partial class Repoort_PersonalAbility
{
    protected global::System.Web.UI.WebControls.GridView gvLicense;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
