public partial class Plan_PersonalActivity
{
    protected global::System.Web.UI.WebControls.Label lblPlanName;
    protected global::System.Web.UI.WebControls.Label lblPlanType;
    protected global::System.Web.UI.WebControls.Label lblDescrip;
    protected global::System.Web.UI.WebControls.Label lblBeginTime;
    protected global::System.Web.UI.WebControls.Label lblEndTime;
    protected global::System.Web.UI.WebControls.Label lblCourseCount;
    protected global::System.Web.UI.WebControls.Label lblExamCount;
    protected global::System.Web.UI.WebControls.Label lblHomeWork;
    protected global::System.Web.UI.WebControls.Label lblHomeWorkCount;
    protected global::System.Web.UI.WebControls.Label lblOfflineCount;
    protected global::System.Web.UI.WebControls.GridView gvActivitys;
    protected global::System.Web.UI.WebControls.Button btnReturn;
}
