/*
 * Drives the running site over HTTP through Site to check several things: the login page and its
 * captcha, the frame and menu pages, log-off, the token check, and the authority service's login
 * and rights calls. The login tests post the elogin form built by LoginFields and read the captcha
 * from its image. The other tests start from a Site that already holds a signed ticket and a
 * rights cookie, so their pages open without the licence check. The rights cookie lists the right
 * codes that each menu is checked against.
 */
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Linq;
using System.Net.Http;
using Xunit;

namespace LMS.Tests
{
    public class StartTests
    {
        /// <summary>
        /// The last test never touches Site, so Site's own static constructor may not have run by
        /// then; UseSiteConfig returns at once if it already has.
        /// </summary>
        static StartTests()
        {
            Site.UseSiteConfig();
        }

        private static Dictionary<string, string> LoginFields(string code)
        {
            // ibtnLogin carries the button's text so the postback reads as a click on the login
            // button; the password is the one CheckLogin accepts for admin below, so only the
            // captcha varies per call.
            return new Dictionary<string, string> { { "txtUser", "admin" }, { "txtPWD", "111111" }, { "tbxCode", code }, { "ibtnLogin", "登录" } };
        }

        [Fact]
        public void LoginRefusesAWrongCaptchaAndTheLicenceCheckEndsTheRightOneAt404()
        {
            Site site = new Site();
            // The image is read before the page, and the same browser's cookies go with every
            // later post, so the code the site expects belongs to this browser.
            string code = site.ReadVerifyCode();
            string page = site.GetText("elogin.aspx");
            // The next four-digit number, wrapping at the end: code 0412 gives 0413, and 9999
            // gives 0000, so it always differs from the right one.
            string wrong = ((int.Parse(code) + 1) % 10000).ToString("0000");

            HttpResponseMessage r = site.PostBack("elogin.aspx", page, LoginFields(wrong));
            Assert.Contains("验证码填写错误", r.Content.ReadAsStringAsync().Result);
            // A code answers one attempt: the right one given again is refused, and the new image's code is taken.
            Assert.Contains("验证码失效", site.PostBack("elogin.aspx", page, LoginFields(code)).Content.ReadAsStringAsync().Result);

            // A fresh image is read so the post carries a code still in force; the answer is then
            // a 302 to 404.aspx instead of a page.
            r = site.PostBack("elogin.aspx", page, LoginFields(site.ReadVerifyCode()));
            Assert.Equal(HttpStatusCode.Found, r.StatusCode);
            Assert.EndsWith("/404.aspx", r.Headers.Location.ToString());
        }

        [Fact]
        public void LoginWithoutACaptchaImageSaysTheCodeHasExpired()
        {
            Site site = new Site();
            string page = site.GetText("elogin.aspx");
            string answer = site.PostBack("elogin.aspx", page, LoginFields("1234")).Content.ReadAsStringAsync().Result;
            Assert.Contains("验证码失效", answer);
        }

        [Fact]
        public void IndexShowsTheUserTheMenuAndTheMainFrameChosenByComid()
        {
            // Both right codes go into the rights cookie; comid=9 picks Plan/ApprovalPlan.aspx as
            // the main frame.
            Site site = Site.SignedIn("PlanSEE", "ApprovalPlanSEE");
            string index = site.GetText("index.aspx?comid=9");
            Assert.Contains("Top.aspx", index);
            Assert.Contains("Left_Manage.aspx", index);
            Assert.Contains("Plan/ApprovalPlan.aspx", index);

            string top = site.GetText("Top.aspx");
            Assert.Contains("张三", top);
            Assert.Contains("Plan/PlanLFRM.aspx", top);
            // The course menu shows the groups the user has rights in, without the settings group.
            string course = Site.SignedIn("CourseSEE").GetText("Top.aspx");
            Assert.Contains("/Course/CourseLFRM.aspx", course);
            Assert.DoesNotContain("[课程专业配置]", course);

            // Posting Top.aspx back with lbtnLogOff as the event target acts as a click on the
            // log-off link.
            HttpResponseMessage off = site.PostBack("Top.aspx", top, new Dictionary<string, string>(), "lbtnLogOff");
            Assert.Contains("parent.location.href='elogin.aspx'", off.Content.ReadAsStringAsync().Result);
            // Site drops cookies answered empty or expired, so after log-off index.aspx finds no
            // ticket and redirects to the login page.
            HttpResponseMessage again = site.Get("index.aspx");
            Assert.Equal(HttpStatusCode.Found, again.StatusCode);
            Assert.Contains("elogin.aspx", again.Headers.Location.ToString());
            Assert.Contains("tbxCode", site.GetText("elogin.aspx"));
        }

        [Fact]
        public void MenuEntriesFollowTheUsersRightCodes()
        {
            // Each Site is its own browser with its own cookies, so the two menus come from
            // different right sets.
            string withRight = Site.SignedIn("PlanSEE").GetText("Left_Manage.aspx");
            string without = Site.SignedIn("ApprovalPlanSEE").GetText("Left_Manage.aspx");
            Assert.Contains("Plan/PlanLFRM.aspx", withRight);
            Assert.DoesNotContain("Plan/PlanLFRM.aspx", without);
            Assert.Contains("Plan/ApprovalPlan.aspx", without);
            Assert.Contains("权限", new Site().GetText("Err_NoRight.aspx"));
        }

        [Fact]
        public void CheckTokenAnswersTheLatestTokenSavedForTheUser()
        {
            Site site = Site.SignedIn();
            // The token is saved in-process through the business layer, then read back through the
            // page; the second save must replace the first in the answer.
            LMS.BFL.OnlineCheckBFL.Instance.SaveOnlineCheck("77", "654321");
            Assert.Equal("654321", site.GetText("CheckToken.aspx?userid=77").Trim());
            LMS.BFL.OnlineCheckBFL.Instance.SaveOnlineCheck("77", "111222");
            Assert.Equal("111222", site.GetText("CheckToken.aspx?userid=77").Trim());
        }

        [Fact]
        public void AuthorityStandInChecksTheLoginAndAnswersTheUsersRights()
        {
            WebServiceLogin.WSLogin ws = new WebServiceLogin.WSLogin();
            Assert.Equal("Hello World", ws.HelloWorld());
            // CheckLogin takes the password's MD5 from Common.SetMD5, so a one-digit change in the
            // password gives no rows.
            DataTable user = ws.CheckLogin("admin", Common.SetMD5("111111"));
            Assert.Equal(1, user.Rows.Count);
            Assert.Equal(0, ws.CheckLogin("admin", Common.SetMD5("111112")).Rows.Count);
            DataTable rights = ws.GetUserRight(user.Rows[0]["id"].ToString(), "0005");
            Assert.Contains(rights.Rows.Cast<DataRow>(), r => (string)r["ActionFunCode"] == "LMSOrgSEE");
        }
    }
}
