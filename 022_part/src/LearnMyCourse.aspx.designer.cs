public partial class Course_LearnMyCourse
{
    protected global::System.Web.UI.WebControls.Label lblNum;
    protected global::System.Web.UI.WebControls.RadioButton rbtnAll;
    protected global::System.Web.UI.WebControls.RadioButton rbtnNotMust;
    protected global::System.Web.UI.WebControls.RadioButton rbtnMust;
    protected global::System.Web.UI.WebControls.RadioButtonList rbtlist;
    protected global::System.Web.UI.WebControls.GridView gvCourse;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
