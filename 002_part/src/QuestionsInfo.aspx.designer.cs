public partial class Questions_QuestionsInfo
{
    protected global::System.Web.UI.WebControls.Label lblTitle;
    protected global::System.Web.UI.WebControls.Label lblSortName;
    protected global::System.Web.UI.WebControls.HyperLink hlkUserName;
    protected global::System.Web.UI.WebControls.TextBox txtUserID;
    protected global::System.Web.UI.WebControls.Label lblPublishTime;
    protected global::System.Web.UI.WebControls.Label lblContent;
    protected global::System.Web.UI.WebControls.Label lblIsEnd;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl questionsAttatch;
    protected global::System.Web.UI.WebControls.LinkButton lkbQuestionsAttatch;
    protected global::System.Web.UI.WebControls.Panel panelQuestionsAttatch;
    protected global::System.Web.UI.HtmlControls.HtmlTextArea txtContentQA;
    protected global::System.Web.UI.WebControls.Repeater rptQuestionAddition;
    protected global::System.Web.UI.WebControls.Button btnTransferQuestions;
    protected global::System.Web.UI.WebControls.Panel panelBestAnswer;
    protected global::System.Web.UI.WebControls.Label lblBestAnswer;
    protected global::System.Web.UI.WebControls.Label lblUser_B;
    protected global::System.Web.UI.WebControls.Label lblQuestionTime_B;
    protected global::System.Web.UI.WebControls.Panel panelTrueAnswer;
    protected global::System.Web.UI.WebControls.Repeater rptTrueAnswer;
    protected global::System.Web.UI.WebControls.DataList dlAnswerList;
    protected global::System.Web.UI.WebControls.Panel PanelAnswer;
    protected global::System.Web.UI.HtmlControls.HtmlTextArea txtContent;
    protected global::System.Web.UI.WebControls.TextBox tbxCode;
}
