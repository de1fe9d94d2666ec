/*
 * Defines a page that takes part in session state and gives its code the current request's profile
 * as a DefaultProfile; its load handler leaves the page as its markup defines it.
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


	public class Download : System.Web.UI.Page, global::System.Web.SessionState.IRequiresSessionState {
		
		protected global::System.Web.Profile.DefaultProfile Profile {
			get {
				return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
			}
		}
		
		protected void Page_Load(object sender, EventArgs e)
        {
                       
       
        }
	}
}
