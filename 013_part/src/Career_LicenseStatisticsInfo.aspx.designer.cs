public partial class Career_LicenseStatisticsInfo
{
    protected global::System.Web.UI.WebControls.Label lblName;
    protected global::System.Web.UI.WebControls.Label lblDescrip;
    protected global::System.Web.UI.WebControls.GridView gvLicense;
}
