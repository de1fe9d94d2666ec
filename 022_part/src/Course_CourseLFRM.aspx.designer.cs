public partial class Course_CourseLFRM
{
    protected global::System.Web.UI.WebControls.Label lblnum;
    protected global::System.Web.UI.WebControls.Button btnDel;
    protected global::System.Web.UI.WebControls.Button btnCanUse;
    protected global::System.Web.UI.WebControls.TextBox txtSearchName;
    protected global::System.Web.UI.WebControls.DropDownList ddlSearchType;
    protected global::System.Web.UI.WebControls.RadioButtonList rblState;
    protected global::System.Web.UI.WebControls.GridView gvCourse;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
