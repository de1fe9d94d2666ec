public partial class Exam_AloneExamSetLFRM
{
    protected global::System.Web.UI.WebControls.Button btnDel;
    protected global::System.Web.UI.WebControls.DropDownList ddlSubject;
    protected global::System.Web.UI.WebControls.GridView gvExamName;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
    protected global::System.Web.UI.WebControls.TextBox txtExamName;
}
