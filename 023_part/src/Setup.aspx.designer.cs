public partial class Install_Setup
{
    protected global::System.Web.UI.WebControls.Wizard Wizard1;
    protected global::System.Web.UI.WebControls.HiddenField hfLogin;
    protected global::System.Web.UI.WebControls.TextBox txtPWD;
    protected global::System.Web.UI.WebControls.Button btnEditPWD;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divNewPWD;
    protected global::System.Web.UI.WebControls.TextBox txtNewPWD;
    protected global::System.Web.UI.WebControls.TextBox txtNewPWD2;
    protected global::System.Web.UI.WebControls.TextBox txtDBServer;
    protected global::System.Web.UI.WebControls.TextBox txtDBName;
    protected global::System.Web.UI.WebControls.TextBox txtDBUser;
    protected global::System.Web.UI.WebControls.TextBox txtDBPWD;
    protected global::System.Web.UI.WebControls.Label lblTestConn;
    protected global::System.Web.UI.WebControls.TextBox txtSAServer;
    protected global::System.Web.UI.WebControls.TextBox txtSAServerPort;
    protected global::System.Web.UI.WebControls.Label lblTestSAConn;
    protected global::System.Web.UI.WebControls.TextBox txtUploadServer;
    protected global::System.Web.UI.WebControls.TextBox txtUploadServerPort;
    protected global::System.Web.UI.WebControls.TextBox txtCompanyName;
    protected global::System.Web.UI.WebControls.TextBox txtSNo;
    protected global::System.Web.UI.WebControls.TextBox txtErrFolder;
    protected global::System.Web.UI.WebControls.TextBox txtChartFolder;
    protected global::System.Web.UI.WebControls.RadioButton rbtnMediaYes;
    protected global::System.Web.UI.WebControls.RadioButton rbtnMediaNo;
    protected global::System.Web.UI.WebControls.TextBox txtMediaURL;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LearnPanel;
}
