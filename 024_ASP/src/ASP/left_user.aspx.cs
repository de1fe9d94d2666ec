/*
 * Defines a session-aware page whose only work is to hide the lblT label on each request.
 */
namespace ASP
{
	using System;
	using System.Web;
	using System.Web.Security;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;


	public class Left_User : System.Web.UI.Page, global::System.Web.SessionState.IRequiresSessionState {
		
		protected global::System.Web.UI.WebControls.Label lblT;
		
		protected global::System.Web.UI.HtmlControls.HtmlForm form1;
		
		protected global::System.Web.Profile.DefaultProfile Profile {
			get {
				return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
			}
		}
		
		protected void Page_Load(object sender, EventArgs e)
        {
            // A CSS display of none keeps the label in the rendered HTML but not shown, unlike
            // Visible = false, and this runs on postbacks too.
            lblT.Style["display"] = "none";
        }
	}
}
