public partial class Survey_SurveyAnswers
{
    protected global::System.Web.UI.WebControls.GridView gvSyrvey;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
