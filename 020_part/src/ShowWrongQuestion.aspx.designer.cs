public partial class Exam_ShowWrongQuestion
{
    protected global::System.Web.UI.WebControls.GridView gvShowWrongQuestion;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
    protected global::UserControls_WinMediaPlayer WinMediaPlayer;
}
