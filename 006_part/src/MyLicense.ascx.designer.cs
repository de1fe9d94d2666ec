public partial class UserControls_MyLicense
{
    protected global::System.Web.UI.WebControls.DataList dlLicense;
    protected global::System.Web.UI.WebControls.Label imgMsg;
}
