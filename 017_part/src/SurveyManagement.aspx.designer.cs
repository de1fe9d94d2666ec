public partial class Survey_SurveyManagement
{
    protected global::System.Web.UI.WebControls.GridView gvSyrvey;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
