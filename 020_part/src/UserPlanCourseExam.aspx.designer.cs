public partial class Exam_UserPlanCourseExam
{
    protected global::System.Web.UI.WebControls.DropDownList ddlAble;
    protected global::System.Web.UI.WebControls.GridView gvAchievement;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
