public partial class UserInfo_UserLFRM
{
    protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
    protected global::System.Web.UI.WebControls.TextBox txtUser;
    protected global::System.Web.UI.WebControls.GridView gvUser;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
