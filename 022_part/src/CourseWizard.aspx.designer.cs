public partial class Course_CourseWizard
{
    protected global::System.Web.UI.WebControls.Button btnBindData;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hideCourseId;
    protected global::System.Web.UI.WebControls.Panel PanelSteps;
    protected global::System.Web.UI.WebControls.Button btnStep1;
    protected global::System.Web.UI.WebControls.Button btnStep2;
    protected global::System.Web.UI.WebControls.Button btnStep3;
    protected global::System.Web.UI.WebControls.Button btnStep4;
    protected global::System.Web.UI.WebControls.Button btnStep5;
    protected global::System.Web.UI.WebControls.Button btnStep6;
    protected global::System.Web.UI.WebControls.Button btnReturn;
    protected global::System.Web.UI.WebControls.Button btnReturn0;
}
