public partial class Plan_AddCourse
{
    protected global::System.Web.UI.WebControls.HiddenField hidePlanID;
    protected global::System.Web.UI.WebControls.HiddenField hideActivityID;
    protected global::System.Web.UI.WebControls.HiddenField hideCourseId;
    protected global::System.Web.UI.WebControls.DropDownList ddlCourseType;
    protected global::System.Web.UI.WebControls.TextBox txtActivityName;
    protected global::System.Web.UI.WebControls.Label lblSelectCourse;
    protected global::System.Web.UI.WebControls.TextBox txtCourseName;
    protected global::System.Web.UI.WebControls.GridView gvCourse;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
