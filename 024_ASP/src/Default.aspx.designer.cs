public partial class _Default
{
    protected global::System.Web.UI.WebControls.TextBox TextBox1;
}
