public partial class Career_CareerIntro
{
    protected global::System.Web.UI.WebControls.Label lblName;
    protected global::System.Web.UI.WebControls.Label lblIntro;
    protected global::System.Web.UI.WebControls.DataList dlLicense;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divLJ;
}
