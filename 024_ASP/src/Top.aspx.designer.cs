public partial class Top
{
    protected global::System.Web.UI.WebControls.Label lblUser;
    protected global::System.Web.UI.WebControls.Label lblUserId;
    protected global::System.Web.UI.WebControls.Label lblKey;
    protected global::System.Web.UI.WebControls.HiddenField hideUserId;
    protected global::System.Web.UI.WebControls.HiddenField hideKey;
    protected global::System.Web.UI.WebControls.DropDownList ddlRole;
    protected global::System.Web.UI.WebControls.LinkButton lbtnLogOff;
}
