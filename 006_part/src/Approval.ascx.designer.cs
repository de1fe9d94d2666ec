public partial class UserControls_Approval
{
    protected global::System.Web.UI.HtmlControls.HtmlTable tab;
    protected global::System.Web.UI.HtmlControls.HtmlTableRow trCourse;
    protected global::System.Web.UI.WebControls.Label lblCourse;
    protected global::System.Web.UI.HtmlControls.HtmlTableRow trLicense;
    protected global::System.Web.UI.WebControls.Label lblLicense;
    protected global::System.Web.UI.HtmlControls.HtmlTableRow trPlan;
    protected global::System.Web.UI.WebControls.Label lblPlan;
}
