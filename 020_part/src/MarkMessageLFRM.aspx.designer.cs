public partial class Exam_MarkMessageLFRM
{
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.Label lblMessage2;
    protected global::System.Web.UI.WebControls.GridView gvShowWrongQuestion;
}
