public partial class UserInfo_UserUpdata
{
    protected global::System.Web.UI.WebControls.TextBox txtName;
    protected global::System.Web.UI.WebControls.TextBox txtEName;
    protected global::System.Web.UI.WebControls.RadioButtonList rblsex;
    protected global::System.Web.UI.WebControls.TextBox txtAdd;
    protected global::System.Web.UI.WebControls.TextBox txtEmail;
    protected global::System.Web.UI.WebControls.TextBox txtPhone;
    protected global::System.Web.UI.WebControls.Image imgInfo;
    protected global::System.Web.UI.WebControls.FileUpload uploadImage;
    protected global::System.Web.UI.WebControls.Button btnOk;
}
