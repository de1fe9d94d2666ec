public partial class Course_SelectServerFile
{
    protected global::System.Web.UI.WebControls.Label lblCurrentPath;
    protected global::System.Web.UI.WebControls.TextBox txtTitle;
    protected global::System.Web.UI.WebControls.GridView gvContentInfo;
}
