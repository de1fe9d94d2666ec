public partial class manframe_new
{
    protected global::System.Web.UI.WebControls.Button btnAffiche;
    protected global::System.Web.UI.WebControls.Button btnKnowledge;
    protected global::System.Web.UI.WebControls.Button btnLearningCourse;
    protected global::System.Web.UI.WebControls.Button btnLearnTime;
    protected global::System.Web.UI.WebControls.Button btnPlan;
    protected global::System.Web.UI.WebControls.Button btnTopCourse;
    protected global::System.Web.UI.WebControls.Button btnTopRank;
    protected global::System.Web.UI.WebControls.Button btnExam;
    protected global::UserControls_SurveyMsInfo SurveyMsInfo1;
    protected global::UserControls_ScheduleInformation ScheduleInformation1;
    protected global::UserControls_IssuesReminder IssuesReminder1;
    protected global::UserControls_ExaminationReminder ExaminationReminder1;
    protected global::UserControls_LicenseUrges LicenseUrges1;
    protected global::UserControls_CourseLearnTime CourseLearnTime1;
    protected global::UserControls_Approval Approval1;
    protected global::System.Web.UI.HtmlControls.HtmlTableCell tdone;
    protected global::System.Web.UI.WebControls.GridView gvLearningCourse;
    protected global::System.Web.UI.WebControls.GridView gvAffiche;
    protected global::System.Web.UI.WebControls.GridView gvKnowledge_P;
    protected global::System.Web.UI.WebControls.GridView gvTrainingPlan;
    protected global::System.Web.UI.WebControls.GridView gvTotal;
    protected global::System.Web.UI.WebControls.GridView gvTopCourse;
    protected global::System.Web.UI.WebControls.GridView gvAchievement;
    protected global::System.Web.UI.WebControls.GridView gvExam;
}
