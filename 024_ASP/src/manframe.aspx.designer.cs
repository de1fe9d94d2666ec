public partial class manframe
{
    protected global::System.Web.UI.WebControls.Label lblUserOne;
    protected global::System.Web.UI.WebControls.Image ImageOne;
    protected global::System.Web.UI.WebControls.Label lblUserTwo;
    protected global::System.Web.UI.WebControls.Image ImageTwo;
    protected global::System.Web.UI.WebControls.Label lblUserThree;
    protected global::System.Web.UI.WebControls.Image ImageThree;
}
