public partial class UserInfo_UserInfoUpdata
{
    protected global::System.Web.UI.WebControls.TextBox txtPasswordOne;
    protected global::System.Web.UI.HtmlControls.HtmlInputPassword txtPasswordTwo;
    protected global::System.Web.UI.WebControls.TextBox txtPasswordThree;
    protected global::System.Web.UI.WebControls.Label lblinfo;
    protected global::System.Web.UI.WebControls.Button btnOk;
}
