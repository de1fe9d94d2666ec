public partial class Exam_HomeWorkLFRM
{
    protected global::System.Web.UI.WebControls.DropDownList ddlExamType;
    protected global::System.Web.UI.WebControls.DropDownList ddlSubject;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtStartTime;
    protected global::System.Web.UI.WebControls.GridView gvExam;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
