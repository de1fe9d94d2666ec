public partial class Learn_LearnCourse
{
    protected global::System.Web.UI.HtmlControls.HtmlInputButton btnNote;
    protected global::System.Web.UI.HtmlControls.HtmlInputButton btnQ;
    protected global::UserControls_SatisfactionDegree SatisfactionDegree;
    protected global::System.Web.UI.WebControls.TextBox txtUserID;
    protected global::System.Web.UI.WebControls.TextBox txtUserName;
    protected global::System.Web.UI.WebControls.TextBox txtCourseID;
    protected global::System.Web.UI.WebControls.HiddenField hideIntervalTime;
    protected global::System.Web.UI.WebControls.Label lblName;
    protected global::System.Web.UI.WebControls.Label lblTypeID;
    protected global::System.Web.UI.WebControls.Label lblLearnTime;
    protected global::System.Web.UI.WebControls.GridView gvCourseAdjunct;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LearnPanel;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.HiddenField hideMessage;
}
