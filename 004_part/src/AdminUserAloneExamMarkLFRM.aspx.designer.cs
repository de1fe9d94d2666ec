public partial class Exam_UserAloneExamMarkLFRM
{
    protected global::System.Web.UI.WebControls.TextBox txtCourseName;
    protected global::System.Web.UI.WebControls.DropDownList ddlCourseName;
    protected global::System.Web.UI.WebControls.GridView gvAchievement;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
