public partial class Knowledge_PersonalInfo
{
    protected global::System.Web.UI.WebControls.Image img;
    protected global::System.Web.UI.WebControls.Label lblUserCName;
    protected global::System.Web.UI.WebControls.Image imgGrade;
    protected global::System.Web.UI.WebControls.Label lblUserName;
    protected global::System.Web.UI.WebControls.Label lblRank;
    protected global::System.Web.UI.WebControls.Label lblGradeName;
    protected global::System.Web.UI.WebControls.Label lblPoint;
    protected global::System.Web.UI.WebControls.Repeater rptPersonalStatistic;
    protected global::System.Web.UI.WebControls.GridView gvKnowledge;
    protected global::System.Web.UI.WebControls.HyperLink hlkMore_KP;
    protected global::System.Web.UI.WebControls.GridView gvPersonalQuestions;
    protected global::System.Web.UI.WebControls.HyperLink hlkMore_PQ;
    protected global::UserControls_AnsweredQuestion AnsweredQuestion;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
