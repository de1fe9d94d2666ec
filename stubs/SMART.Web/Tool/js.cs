// Stand-in for SMART.Web.Tool.js, the message boxes of the maker's web library (SMART.Web), with
// the members the pages call: an alert registered as a startup script on the page.
using System.Web.UI;

namespace SMART.Web.Tool
{
    public static class js
    {
        public static void MessageBox(Page page, string msg)
        {
            global::Js.RegisterStartupScript(page, "alert('" + global::Js.Escape(msg) + "');");
        }

        /// <summary>The alert, then the browser goes to url.</summary>
        public static void MessageBox(Page page, string msg, string url)
        {
            global::Js.RegisterStartupScript(page, "alert('" + global::Js.Escape(msg) + "');window.location.href='" + url + "';");
        }
    }
}
