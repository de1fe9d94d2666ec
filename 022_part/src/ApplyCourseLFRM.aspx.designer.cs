public partial class Course_ApplyCourseLFRM
{
    protected global::System.Web.UI.WebControls.Button btnArtRefresh;
    protected global::System.Web.UI.WebControls.DropDownList ddlSearchType;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtCourseName;
    protected global::System.Web.UI.WebControls.RadioButton rdbAll;
    protected global::System.Web.UI.WebControls.RadioButton rdbHot;
    protected global::System.Web.UI.WebControls.RadioButton rdbMy;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl PartOne;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl PartTwo;
    protected global::System.Web.UI.WebControls.GridView gvCourse;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
    protected global::System.Web.UI.WebControls.TextBox txtApplyCourseAetiology;
}
