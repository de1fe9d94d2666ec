public partial class Exam_JobExamLFRM
{
    protected global::System.Web.UI.WebControls.DropDownList ddlSubject;
    protected global::System.Web.UI.WebControls.GridView gvExemOptionsSetting;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
