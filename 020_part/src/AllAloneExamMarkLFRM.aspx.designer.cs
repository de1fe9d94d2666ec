public partial class Exam_AllAloneExamMarkLFRM
{
    protected global::System.Web.UI.WebControls.Label lblnum;
    protected global::System.Web.UI.WebControls.TextBox txtCourseName;
    protected global::System.Web.UI.WebControls.TextBox txtUserName;
    protected global::System.Web.UI.WebControls.DropDownList ddlCourseName;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtExamTimeStart;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtExamTimeEnd;
    protected global::System.Web.UI.WebControls.GridView gvAchievement;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
