/// <summary>
/// Runs a plan setup wizard in which each step button loads a different page into the element with
/// id iframeContent by registering a startup script, passing the plan id held in hidePlanId. The id
/// comes from the PlanId query value on the first request; while it is empty, steps two to five and
/// finish are disabled. ControlVisible resets button styles and enabled states on every load, and
/// each step's click handler then restyles the buttons so the clicked one stands out. btnBindData
/// is hidden but still handled, and it reloads step one's page for the stored plan id.
/// </summary>
public class Plan_PlanWizard : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    
    protected global::System.Web.UI.WebControls.Button btnStep1;
    
    protected global::System.Web.UI.WebControls.Image Image1;
    
    protected global::System.Web.UI.WebControls.Button btnStep2;
    
    protected global::System.Web.UI.WebControls.Image Image2;
    
    protected global::System.Web.UI.WebControls.Button btnStep3;
    
    protected global::System.Web.UI.WebControls.Image Image3;
    
    protected global::System.Web.UI.WebControls.Button btnStep4;
    
    protected global::System.Web.UI.WebControls.Image Image4;
    
    protected global::System.Web.UI.WebControls.Button btnStep5;
    
    protected global::System.Web.UI.WebControls.Image Image5;
    
    protected global::System.Web.UI.WebControls.Button btnFinish;
    
    protected global::System.Web.UI.WebControls.Button btnReturn;
    
    protected global::System.Web.UI.WebControls.HiddenField hidePlanId;
    
    protected global::System.Web.UI.WebControls.Button btnBindData;
    
    protected global::System.Web.UI.WebControls.Panel PanelSteps;
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    
    protected void Page_Load(object sender, global::System.EventArgs e) {
        // The button is hidden by inline style only, so it is still rendered and its postback is
        // still handled.
        this.btnBindData.Style["display"] = "none";
        
        if ((this.IsPostBack != true)) {
            // Only the first request reads PlanId. Later requests use hidePlanId, whose value the
            // hidden field carries across postbacks.
            if ((this.Request.QueryString["PlanId"] != null)) {
                this.hidePlanId.Value = this.Request.QueryString["PlanId"].ToString();
                // The id is JavaScript-string encoded so that quotes or backslashes in it cannot
                // end the single-quoted literal early.
                string strTemp = string.Concat("document.getElementById(\'iframeContent\').src=\'PlanInfoEFRM.aspx?planid=", JsString(this.Request.QueryString["PlanId"].ToString()), "\';");
                Js.RegisterStartupScript(this, strTemp);
            }
        }
        this.ControlVisible();
    }
    
    /// <summary>
    /// Encodes value for use inside a JavaScript string literal; no surrounding quotes are added.
    /// </summary>
    private static string JsString(string value) {
        return global::System.Web.HttpUtility.JavaScriptStringEncode(value);
    }
    
    private void ControlVisible() {
        this.btnStep1.CssClass = "StepBtn";
        this.btnStep2.CssClass = "StepBtn";
        this.btnStep3.CssClass = "StepBtn";
        this.btnStep4.CssClass = "StepBtn";
        this.btnStep5.CssClass = "StepBtn";
        this.btnFinish.CssClass = "StepBtn";
        this.btnReturn.CssClass = "StepBtnActive";
        // With no plan id, step one is styled active, and steps two to five and finish are
        // disabled. Otherwise every button is styled active and enabled. Enabled is set explicitly
        // in both branches, so it needs no reset above.
        if ((this.hidePlanId.Value == "")) {
            this.btnStep1.CssClass = "StepBtnActive";
            this.btnStep2.CssClass = "StepBtn";
            this.btnStep3.CssClass = "StepBtn";
            this.btnStep4.CssClass = "StepBtn";
            this.btnStep5.CssClass = "StepBtn";
            this.btnStep2.Enabled = false;
            this.btnStep3.Enabled = false;
            this.btnStep4.Enabled = false;
            this.btnStep5.Enabled = false;
            this.btnFinish.Enabled = false;
        }
        else {
            this.btnStep1.CssClass = "StepBtnActive";
            this.btnStep2.CssClass = "StepBtnActive";
            this.btnStep3.CssClass = "StepBtnActive";
            this.btnStep4.CssClass = "StepBtnActive";
            this.btnStep5.CssClass = "StepBtnActive";
            this.btnFinish.CssClass = "StepBtnActive";
            this.btnStep2.Enabled = true;
            this.btnStep3.Enabled = true;
            this.btnStep4.Enabled = true;
            this.btnStep5.Enabled = true;
            this.btnFinish.Enabled = true;
        }
    }
    
    /// <summary>
    /// Runs inside click handlers, which come after Page_Load's ControlVisible, so these classes
    /// win for this response. With a plan id, every Button in PanelSteps is first made active; the
    /// clicked button is then marked clicked in either case.
    /// </summary>
    private void ControlClicked(global::System.Web.UI.WebControls.Button btn) {
        if ((this.hidePlanId.Value != "")) {
            foreach (global::System.Web.UI.Control curControl in this.PanelSteps.Controls) {
                if ((curControl is global::System.Web.UI.WebControls.Button)) {
                    ((global::System.Web.UI.WebControls.Button)(curControl)).CssClass = "StepBtnActive";
                }
            }
        }
        btn.CssClass = "StepBtnClicked";
    }
    
    protected void btnStep1_Click(object sender, global::System.EventArgs e) {
        this.ControlClicked(((global::System.Web.UI.WebControls.Button)(sender)));
        string strTemp = string.Concat("document.getElementById(\'iframeContent\').src=\'PlanInfoEFRM.aspx?planid=", JsString(this.hidePlanId.Value), "\';");
        Js.RegisterStartupScript(this, strTemp);
    }
    
    protected void btnStep2_Click(object sender, global::System.EventArgs e) {
        this.ControlClicked(((global::System.Web.UI.WebControls.Button)(sender)));
        string strTemp = string.Concat("document.getElementById(\'iframeContent\').src=\'SetActiveLFRM.aspx?planid=", JsString(this.hidePlanId.Value), "\';");
        Js.RegisterStartupScript(this, strTemp);
    }
    
    protected void btnStep3_Click(object sender, global::System.EventArgs e) {
        this.ControlClicked(((global::System.Web.UI.WebControls.Button)(sender)));
        string strTemp = string.Concat("document.getElementById(\'iframeContent\').src=\'PlanStepIntro.aspx?planid=", JsString(this.hidePlanId.Value), "\';");
        Js.RegisterStartupScript(this, strTemp);
    }
    
    protected void btnStep4_Click(object sender, global::System.EventArgs e) {
        this.ControlClicked(((global::System.Web.UI.WebControls.Button)(sender)));
        // Step four passes the id under the key "id" rather than "planid".
        string strTemp = string.Concat("document.getElementById(\'iframeContent\').src=\'AssignUser.aspx?id=", JsString(this.hidePlanId.Value), "\';");
        Js.RegisterStartupScript(this, strTemp);
    }
    
    protected void btnStep5_Click(object sender, global::System.EventArgs e) {
        this.ControlClicked(((global::System.Web.UI.WebControls.Button)(sender)));
        string strTemp = string.Concat("document.getElementById(\'iframeContent\').src=\'PlanPreview.aspx?planid=", JsString(this.hidePlanId.Value), "\';");
        Js.RegisterStartupScript(this, strTemp);
    }
    
    protected void btnReturn_Click(object sender, global::System.EventArgs e) {
        this.Response.Redirect("PlanLFRM.aspx");
    }
    
    protected void btnBindData_Click(object sender, global::System.EventArgs e) {
        // Step one's page is loaded only when a plan id is set. ControlVisible then reapplies the
        // styles and enabled states, for example enabling all steps once hidePlanId holds a value.
        if (this.hidePlanId.Value != "") {
            string strTemp = string.Concat("document.getElementById(\'iframeContent\').src=\'PlanInfoEFRM.aspx?planid=", JsString(this.hidePlanId.Value), "\';");
            Js.RegisterStartupScript(this, strTemp);
        }
        this.ControlVisible();
    }
    
    protected new global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
}
