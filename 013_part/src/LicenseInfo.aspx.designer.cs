public partial class Repoort_LicenseInfo
{
    protected global::System.Web.UI.WebControls.DataList dlMyLicense;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl p1;
}
