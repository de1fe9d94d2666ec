public partial class Authority_Organization
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.WebControls.HiddenField hideId;
    protected global::System.Web.UI.WebControls.DropDownList ddlTree;
    protected global::System.Web.UI.WebControls.DropDownList ddlOrg;
    protected global::System.Web.UI.WebControls.TextBox txtCName;
    protected global::System.Web.UI.WebControls.TextBox txtEName;
    protected global::System.Web.UI.WebControls.TextBox txtSName;
    protected global::System.Web.UI.WebControls.TextBox txtSortHeight;
    protected global::System.Web.UI.WebControls.RadioButton rbtnActive;
    protected global::System.Web.UI.WebControls.RadioButton rbtnDeActive;
    protected global::System.Web.UI.WebControls.Button btnDel;
}
