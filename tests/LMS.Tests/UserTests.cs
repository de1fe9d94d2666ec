/*
 * These are end-to-end tests that drive the user pages over HTTP through the Site helper. Each
 * step GETs a WebForms page, posts its form back with chosen fields or a postback event target,
 * and reads the HTML reply. Fixtures such as users and units are created directly through the
 * authority service. Results are checked in the returned page text, by reading the user back, or
 * with CanLogin, which asks the login web service whether an MD5 of a password matches. Every test
 * builds its names from fresh GUIDs, so tests sharing the database do not reuse each other's
 * records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.ServiceModel;
using System.Text.RegularExpressions;
using System.Web.Security;
using SMART_Authority.Model;
using Xunit;

namespace LMS.Tests
{
    public class UserTests
    {
        /// <summary>
        /// Runs once before the class is first used, so the site configuration is loaded before any
        /// test calls Site.
        /// </summary>
        static UserTests()
        {
            Site.UseSiteConfig();
        }

        private static string Name()
        {
            // The result is "u" followed by the first ten hex digits of a hyphen-free GUID, eleven
            // characters in all, for example "u" plus "3f2a9c01b7".
            return "u" + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        /// <summary>A new user in the root organisation with the password 111111.</summary>
        private static User NewUser()
        {
            string login = Name();
            // The password is stored as the MD5 of 111111, which is the form CanLogin and the
            // pages compare against.
            Site.Authority().AddUser(new User { LoginName = login, UserCName = login, Sex = "M", Password = Common.SetMD5("111111") }, "1|1");
            // The user is read back by login name to obtain the ID the store assigned; Single
            // fails the test if the add produced no user or several.
            return Site.Authority().GetUserByCon("", "", login).Single();
        }

        /// <summary>The site signed in as this user, holding no right codes.</summary>

        private static bool CanLogin(string login, string password)
        {
            // The check counts as a success only when exactly one row comes back.
            return new WebServiceLogin.WSLogin().CheckLogin(login, Common.SetMD5(password)).Rows.Count == 1;
        }

        private static string Text(HttpResponseMessage r)
        {
            // The request URI is passed as the failure message, so a non-200 reply names the page;
            // the body is then read synchronously through Result.
            Site.Assert200(r, r.RequestMessage.RequestUri.ToString());
            return r.Content.ReadAsStringAsync().Result;
        }

        /// <summary>The postback argument of the tree node showing this bottom unit.</summary>
        private static string TreeNode(string page, string unit)
        {
            // The unit name is inserted into the pattern as-is, so it must contain no regex
            // metacharacters; the names used here are letters and digits. A failed match yields an
            // empty string rather than an exception.
            return Regex.Match(page, "__doPostBack\\(&#39;TreeView1&#39;,&#39;(sel\\|[0-9_]+)&#39;\\)\"><font color='Green'>" + unit + "<").Groups[1].Value;
        }

        [Fact]
        public void AdminAddsAUserInAUnitEditsItFindsItInTheListAndResetsItsPassword()
        {
            string unit = "单位" + Name(), login = Name();
            // The first element of the result is used below as the organisation id, both for
            // GetUserByCon and for the ddlDepartment field.
            string org = Site.NewUnit(unit)[0];
            Site site = Site.SignedIn("LMSUserSEE", "UserInfoListSEE");

            // The Add button answers with a redirect, which is checked through its Location header
            // instead of being followed.
            Assert.Equal("/UserInfo/userEFRM.aspx", site.PostBack("UserInfo/UserLFRM.aspx", site.GetText("UserInfo/UserLFRM.aspx"), new Dictionary<string, string> { { "btnAdd", "新增用户" } }).Headers.Location.OriginalString);
            string page = site.GetText("UserInfo/userEFRM.aspx");
            // Return is posted from the page fetched above, so the tree selection in the next step
            // still starts from that same page state.
            Assert.Equal("/UserInfo/UserLFRM.aspx", site.PostBack("UserInfo/userEFRM.aspx", page, new Dictionary<string, string> { { "btnReturn", "返回" } }).Headers.Location.OriginalString);
            // The post uses TreeView1 as the event target and the unit's node as its argument; the
            // reply carries that selection into the save that follows.
            page = Text(site.PostBack("UserInfo/userEFRM.aspx", page, new Dictionary<string, string> { { "__EVENTARGUMENT", TreeNode(page, unit) } }, "TreeView1"));
            page = Text(site.PostBack("UserInfo/userEFRM.aspx", page, new Dictionary<string, string>
                { { "txtLoginName", login }, { "txtCName", "新员工" }, { "ddlSex", "F" }, { "active", "rbtnActive" }, { "btnSave", "保存" } }));
            Assert.Contains("新增用户成功", page);
            // The lookup is by organisation alone, so Single also proves the new unit holds
            // exactly one user.
            User u = Site.Authority().GetUserByCon(org, "", "").Single();
            Assert.Equal(login, u.LoginName);

            string edit = "UserInfo/userEFRM.aspx?id=" + u.ID;
            page = site.GetText(edit);
            Assert.Contains(unit, page);
            page = Text(site.PostBack(edit, page, new Dictionary<string, string>
                { { "txtLoginName", login }, { "txtCName", "老员工" }, { "ddlSex", "F" }, { "active", "rbtnActive" }, { "btnSave", "保存" } }));
            Assert.Contains("更新成功", page);

            page = site.GetText("UserInfo/UserInfoList.aspx");
            // Searching for "老员" finds "老员工", which shows that the list matches part of a name.
            page = Text(site.PostBack("UserInfo/UserInfoList.aspx", page, new Dictionary<string, string>
                { { "ddlDepartment", org }, { "txtUser", "老员" }, { "btnSearch", "查询" } }));
            Assert.Contains("<td>" + login + "</td><td>老员工</td>", page);

            u = Site.Authority().GetUserById(u.ID);
            // The password is changed behind the page so that the reset has a visible effect:
            // afterwards only 111111 must work.
            u.Password = Common.SetMD5("changed");
            Site.Authority().UpdateUser(u);
            page = site.GetText("UserInfo/UserLFRM.aspx");
            // Posting with ddlDepartment as the event target reloads the list filtered to the new
            // unit.
            page = Text(site.PostBack("UserInfo/UserLFRM.aspx", page, new Dictionary<string, string> { { "ddlDepartment", org } }, "ddlDepartment"));
            // Singleline lets .*? run across lines from the user's cell to the first reset link
            // after it; the capture is that link's control id up to the encoded quote.
            string reset = Regex.Match(page, "<td>" + login + "</td>.*?__doPostBack\\(&#39;([^&]*lbtnRePwd)", RegexOptions.Singleline).Groups[1].Value;
            Assert.Contains("还原密码成功", Text(site.PostBack("UserInfo/UserLFRM.aspx", page, new Dictionary<string, string>(), reset)));
            Assert.True(CanLogin(login, "111111"));
        }

        [Fact]
        public void UserUpdatesDetailsAndPasswordSetsAQuestionAndRecoversTheForgottenPasswordWithIt()
        {
            User u = NewUser();
            Site site = Site.SignedInAs(u.ID, u.LoginName, u.UserCName);

            string page = site.GetText("UserInfo/UserUpdata.aspx");
            page = Text(site.PostBack("UserInfo/UserUpdata.aspx", page, new Dictionary<string, string>
                { { "txtName", "新名字" }, { "rblsex", "F" }, { "txtEmail", "a@b.cn" }, { "btnOk", "保存" } }));
            Assert.Contains("修改成功", page);
            User saved = Site.Authority().GetUserById(u.ID);
            Assert.Equal("新名字", saved.UserCName);
            Assert.Equal("a@b.cn", saved.Email);

            page = site.GetText("UserInfo/UserInfoUpdata.aspx");
            // The reply to this post is not checked; success is judged by logging in with the new
            // password.
            site.PostBack("UserInfo/UserInfoUpdata.aspx", page, new Dictionary<string, string>
                { { "txtPasswordOne", "111111" }, { "txtPasswordTwo", "secret2" }, { "txtPasswordThree", "secret2" }, { "btnOk", "确定" } });
            Assert.True(CanLogin(u.LoginName, "secret2"));

            page = site.GetText("Usercenter/GetBackPWDEFRM.aspx");
            page = Text(site.PostBack("Usercenter/GetBackPWDEFRM.aspx", page, new Dictionary<string, string>
                { { "ddlIssue", "您的出生地是？" }, { "txtAnswer", "杭州" }, { "btnSave", "保存" } }));
            Assert.Contains("新增成功", page);

            // A Site that has not signed in stands for a visitor who has forgotten the password.
            Site anonymous = new Site();
            page = anonymous.GetText("Usercenter/UserFP.aspx");
            page = Text(anonymous.PostBack("Usercenter/UserFP.aspx", page, new Dictionary<string, string>
                { { "userName", u.LoginName }, { "ddlIssue", "您的出生地是？" }, { "userPassword", "杭州" }, { "btnOK", "确定" } }));
            Assert.Contains("密码已经初始化", page);
            // Recovery sets the password to 123456, not back to the one the user chose.
            Assert.True(CanLogin(u.LoginName, "123456"));
        }

        [Fact]
        public void RecoveryRefusesAWrongAnswerAndAnUnknownNameAndTheQuestionIsSetOnlyOnce()
        {
            User u = NewUser();
            // The question is stored directly, so the page must already treat it as set, and its
            // save button must be disabled.
            LMS.BFL.GetBackPWDBFL.Instance.AddGetBackPWD(new LMS.Model.GetBackPWD { UserID = u.ID, Question = "您的出生地是？", Answer = "杭州", LastWriteTime = DateTime.Now });

            string again = Site.SignedInAs(u.ID, u.LoginName, u.UserCName).GetText("Usercenter/GetBackPWDEFRM.aspx");
            Assert.Contains("你已经设置过提问了", again);
            Assert.Matches("name=\"btnSave\"[^>]*disabled", again);

            Site anonymous = new Site();
            string page = anonymous.GetText("Usercenter/UserFP.aspx");
            // Every recovery attempt below posts back the same anonymous page.
            string wrong = Text(anonymous.PostBack("Usercenter/UserFP.aspx", page, new Dictionary<string, string>
                { { "userName", u.LoginName }, { "ddlIssue", "您的出生地是？" }, { "userPassword", "北京" }, { "btnOK", "确定" } }));
            Assert.Contains("密保错误", wrong);
            string otherQuestion = Text(anonymous.PostBack("Usercenter/UserFP.aspx", page, new Dictionary<string, string>
                { { "userName", u.LoginName }, { "ddlIssue", "您最喜欢的颜色是？" }, { "userPassword", "杭州" }, { "btnOK", "确定" } }));
            Assert.Contains("密保错误", otherQuestion);
            // Neither a wrong answer nor a mismatched question changes the password.
            Assert.True(CanLogin(u.LoginName, "111111"));

            string unknown = Text(anonymous.PostBack("Usercenter/UserFP.aspx", page, new Dictionary<string, string>
                { { "userName", Name() }, { "ddlIssue", "您的出生地是？" }, { "userPassword", "杭州" }, { "btnOK", "确定" } }));
            Assert.Contains("用户名不存在", unknown);
        }

        [Fact]
        public void PasswordChangeRefusesAWrongOldPasswordAndUnequalNewOnes()
        {
            User u = NewUser();
            Site site = Site.SignedInAs(u.ID, u.LoginName, u.UserCName);
            string page = site.GetText("UserInfo/UserInfoUpdata.aspx");
            // Both attempts post from one GET, and each must be refused without changing the
            // stored password.
            string wrongOld = Text(site.PostBack("UserInfo/UserInfoUpdata.aspx", page, new Dictionary<string, string>
                { { "txtPasswordOne", "111112" }, { "txtPasswordTwo", "secret2" }, { "txtPasswordThree", "secret2" }, { "btnOk", "确定" } }));
            Assert.Contains("旧密码输入错误", wrongOld);
            string unequal = Text(site.PostBack("UserInfo/UserInfoUpdata.aspx", page, new Dictionary<string, string>
                { { "txtPasswordOne", "111111" }, { "txtPasswordTwo", "secret2" }, { "txtPasswordThree", "secret3" }, { "btnOk", "确定" } }));
            Assert.Contains("两次密码不一致", unequal);
            Assert.True(CanLogin(u.LoginName, "111111"));
        }

        [Fact]
        public void AddingAUserRefusesATakenLoginNameAndAUnitThatIsNotAtTheBottom()
        {
            string unit = "单位" + Name();
            Site.NewUnit(unit);
            User taken = NewUser();
            Site site = Site.SignedIn("LMSUserSEE");

            string page = site.GetText("UserInfo/userEFRM.aspx");
            // "sel|0" is the argument that selects the root node, which the page rejects because
            // it is not a bottom unit.
            string root = Text(site.PostBack("UserInfo/userEFRM.aspx", page, new Dictionary<string, string> { { "__EVENTARGUMENT", "sel|0" } }, "TreeView1"));
            Assert.Contains("请选择底层机构", root);
            // Saving from the untouched page, with no unit chosen, must report that the user's
            // unit is missing.
            string none = Text(site.PostBack("UserInfo/userEFRM.aspx", page, new Dictionary<string, string>
                { { "txtLoginName", Name() }, { "txtCName", "某人" }, { "ddlSex", "M" }, { "active", "rbtnActive" }, { "btnSave", "保存" } }));
            Assert.Contains("请选择用户所属", none);

            page = Text(site.PostBack("UserInfo/userEFRM.aspx", page, new Dictionary<string, string> { { "__EVENTARGUMENT", TreeNode(page, unit) } }, "TreeView1"));
            string twice = Text(site.PostBack("UserInfo/userEFRM.aspx", page, new Dictionary<string, string>
                { { "txtLoginName", taken.LoginName }, { "txtCName", "某人" }, { "ddlSex", "M" }, { "active", "rbtnActive" }, { "btnSave", "保存" } }));
            Assert.Contains("登录名已存在", twice);
            // After the refusal, exactly one user still holds the taken login name.
            Assert.Single(Site.Authority().GetUserByCon("", "", taken.LoginName));
        }

        [Fact]
        public void UserAdminPagesSendUsersWithoutTheRightToErrNoRight()
        {
            // With only the list right, the list page opens while both the add page and the edit
            // page redirect to Err_NoRight.
            Site site = Site.SignedIn("UserInfoListSEE");
            Assert.Equal(HttpStatusCode.OK, site.Get("UserInfo/UserInfoList.aspx").StatusCode);
            foreach (string path in new[] { "UserInfo/UserLFRM.aspx", "UserInfo/userEFRM.aspx" })
            {
                HttpResponseMessage r = site.Get(path);
                Assert.Equal(HttpStatusCode.Found, r.StatusCode);
                Assert.EndsWith("/Err_NoRight.aspx", r.Headers.Location.ToString());
            }
            // The reverse check: the admin right on its own does not open the list page.
            Assert.EndsWith("/Err_NoRight.aspx", Site.SignedIn("LMSUserSEE").Get("UserInfo/UserInfoList.aspx").Headers.Location.ToString());
        }
    }
}
