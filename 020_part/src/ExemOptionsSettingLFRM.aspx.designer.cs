public partial class ExemOptionsSettingLFRM
{
    protected global::System.Web.UI.WebControls.DropDownList ddlSubject;
    protected global::System.Web.UI.WebControls.TextBox txtCourseName;
    protected global::System.Web.UI.WebControls.GridView gvExemOptionsSetting;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
