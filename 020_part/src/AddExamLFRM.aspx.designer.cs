public partial class Exam_AddExamLFRM
{
    protected global::System.Web.UI.WebControls.RadioButton rbtnMust;
    protected global::System.Web.UI.WebControls.RadioButton rbtnNotMust;
    protected global::System.Web.UI.WebControls.GridView gvAchievement;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
