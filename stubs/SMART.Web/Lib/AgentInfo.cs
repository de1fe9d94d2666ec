// Stand-in for SMART.Web.Lib.AgentInfo of the maker's web library (SMART.Web): the current
// request's client address and browser, for the login log.
using System.Web;

namespace SMART.Web.Lib
{
    public static class AgentInfo
    {
        public static string IPAddress
        {
            get { return HttpContext.Current.Request.UserHostAddress; }
        }

        /// <summary>Browser name and version, for example "Chrome 120.0".</summary>
        public static string Browser
        {
            get
            {
                HttpBrowserCapabilities browser = HttpContext.Current.Request.Browser;
                return browser.Browser + " " + browser.Version;
            }
        }
    }
}
