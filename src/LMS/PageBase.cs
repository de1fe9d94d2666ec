using System.Web;
using SMART.Web.Tool;

namespace LMS
{
    /// <summary>
    /// Base of the signed-in pages: who the user is (SysAccess) and what the user may do (CheckRight).
    /// </summary>
    public class PageBase : System.Web.UI.Page
    {
        private SysAccess sysAccess;

        public SysAccess SysAccess
        {
            get
            {
                if (sysAccess == null)
                {
                    bool signedIn = User != null && User.Identity != null && User.Identity.IsAuthenticated;
                    sysAccess = new SysAccess(signedIn ? User.Identity.Name : "");
                }
                return sysAccess;
            }
        }

        /// <summary>
        /// True when funCode is one of the comma-joined right codes that elogin wrote to the
        /// "{userId}Right" cookie.
        /// </summary>
        public bool CheckRight(string funCode)
        {
            HttpCookie rightCookie = Request.Cookies[SysAccess.UserId + "Right"];
            if (rightCookie == null)
            {
                return false;
            }
            return new str().IsTagStringInTagString("," + funCode + ",", "," + rightCookie.Value + ",");
        }

        public string ProcessSqlStr(string inputString)
        {
            return global::Common.ProcessSqlStr(inputString);
        }
    }
}
