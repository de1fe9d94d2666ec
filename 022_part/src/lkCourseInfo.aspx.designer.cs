public partial class Course_lkCourseInfo
{
    protected global::System.Web.UI.WebControls.Label lblUser;
    protected global::System.Web.UI.WebControls.Label lblYY;
    protected global::System.Web.UI.WebControls.Label lblZT;
    protected global::System.Web.UI.WebControls.Label lblNYY;
    protected global::System.Web.UI.HtmlControls.HtmlTableRow trNYY;
}
