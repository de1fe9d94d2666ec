public partial class Repoort_PostsLicense
{
    protected global::System.Web.UI.WebControls.DataList dlMyLicense;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl p1;
}
