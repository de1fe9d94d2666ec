public partial class Exam_JobMarkMessageLFRM
{
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.Label lblMessage2;
    protected global::System.Web.UI.WebControls.RadioButton rbtnPass;
    protected global::System.Web.UI.WebControls.GridView gvShowWrongQuestion;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
    protected global::UserControls_WinMediaPlayer WinMediaPlayer;
}
