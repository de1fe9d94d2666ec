public partial class ErrLog
{
    protected global::System.Web.UI.WebControls.GridView gvFiles;
}
