public partial class UserInfo_UserInfoList
{
    protected global::System.Web.UI.WebControls.Label lblnum;
    protected global::System.Web.UI.WebControls.Label lblAllUser;
    protected global::System.Web.UI.WebControls.Label lblActiveUser;
    protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
    protected global::System.Web.UI.WebControls.TextBox txtUser;
    protected global::System.Web.UI.WebControls.GridView gvUser;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
