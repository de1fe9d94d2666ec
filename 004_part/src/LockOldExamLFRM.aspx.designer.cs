public partial class Exam_LockOldExamLFRM
{
    protected global::System.Web.UI.HtmlControls.HtmlTable tableSearch;
    protected global::System.Web.UI.WebControls.DropDownList ddlExamType;
    protected global::System.Web.UI.WebControls.DropDownList ddlSubject;
    protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
    protected global::System.Web.UI.WebControls.DropDownList ddlName;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtStartTime;
    protected global::System.Web.UI.WebControls.Button btnSearch;
    protected global::System.Web.UI.WebControls.Label lblUserId;
    protected global::System.Web.UI.WebControls.Label lblExamId;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.Label lblMessage2;
    protected global::System.Web.UI.WebControls.TextBox txtScore;
    protected global::System.Web.UI.WebControls.GridView gvShowWrongQuestion;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
    protected global::UserControls_WinMediaPlayer WinMediaPlayer;
}
