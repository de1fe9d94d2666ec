public partial class Repoort_GeneralStatistics
{
    protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
    protected global::System.Web.UI.WebControls.TextBox txtUserName;
    protected global::System.Web.UI.WebControls.GridView gvUserList;
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
}
