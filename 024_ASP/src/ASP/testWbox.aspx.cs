/*
 * Defines a session-aware page that gives its code the request's profile as a DefaultProfile and
 * does no work on load.
 */
namespace ASP
{
	using System;
	using System.Web;
	using System.Web.Security;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.WebControls.WebParts;
	using System.Web.UI.HtmlControls;


	public class testwbox : System.Web.UI.Page, global::System.Web.SessionState.IRequiresSessionState {
		
		protected global::System.Web.UI.HtmlControls.HtmlForm form1;
		
		protected global::System.Web.Profile.DefaultProfile Profile {
			get {
				// The cast throws InvalidCastException when the profile is of another type.
				return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
			}
		}
		
		protected void Page_Load(object sender, EventArgs e)
        {
            
        }
	}
}
