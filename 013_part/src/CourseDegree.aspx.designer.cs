public partial class Repoort_CourseDegree
{
    protected global::System.Web.UI.WebControls.Label lblnum;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtStartDate;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtEndDate;
    protected global::System.Web.UI.WebControls.GridView gvCourse;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
