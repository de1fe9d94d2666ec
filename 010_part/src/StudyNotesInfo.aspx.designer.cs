public partial class StudyNotesInfo
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerAll;
    protected global::System.Web.UI.WebControls.TextBox tbxMess;
    protected global::System.Web.UI.WebControls.Button btnt;
    protected global::System.Web.UI.WebControls.Button btnReset;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl right;
    protected global::System.Web.UI.WebControls.DropDownList ddlCourse;
    protected global::System.Web.UI.WebControls.Button btnOK;
    protected global::System.Web.UI.WebControls.GridView gvLernlist;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
