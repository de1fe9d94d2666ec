public partial class Course_DIYCoursePreview
{
    protected global::System.Web.UI.WebControls.TextBox txtSearchName;
    protected global::System.Web.UI.WebControls.DropDownList ddlSearchType;
    protected global::System.Web.UI.WebControls.RadioButtonList rblState;
    protected global::System.Web.UI.WebControls.GridView gvCourse;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
