public partial class Career_EnterLicense
{
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden tye;
    protected global::System.Web.UI.WebControls.Label lblA;
    protected global::System.Web.UI.WebControls.DataList dlLisence;
    protected global::System.Web.UI.WebControls.GridView gvCourseAndExam;
}
