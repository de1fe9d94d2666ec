public partial class UserControls_AnsweredQuestion
{
    protected global::System.Web.UI.WebControls.GridView gvAnsweredQuestions;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
