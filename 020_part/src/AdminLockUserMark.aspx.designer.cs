public partial class Exam_AdminLockUserMark
{
    protected global::System.Web.UI.WebControls.DropDownList ddlExam;
    protected global::System.Web.UI.WebControls.DropDownList ddlPass;
    protected global::System.Web.UI.WebControls.TextBox txtPostName;
    protected global::System.Web.UI.WebControls.TextBox txtName;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtExamTimeStart;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtExamTimeEnd;
    protected global::System.Web.UI.WebControls.GridView gvAchievement;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
