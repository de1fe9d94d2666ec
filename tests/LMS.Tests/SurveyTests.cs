/*
 * Exercises the survey pages end to end. An administrator builds a survey on SurveyAdd by chained
 * postbacks and enables it, either there or from SurveyManagement. Other signed-in users then
 * answer it on SurveyAnswersInfo. The result pages and the database rows are then checked. Each
 * test makes its survey under a fresh theme from NewTheme and finds its rows by that theme. Every
 * helper passes the page it got back into the next postback, because the next form's fields, view
 * state included, are read from that markup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using LMS.DAL;
using SMART_Authority.Model;
using Xunit;

namespace LMS.Tests
{
    /// <summary>Surveys: an administrator builds and enables them, users answer them, the results count the answers.</summary>
    public class SurveyTests
    {
        /// <summary>
        /// SqlHelper is used directly here, and it reads the site's connection string from the
        /// settings UseSiteConfig loads.
        /// </summary>
        static SurveyTests() { Site.UseSiteConfig(); }

        private const string Add = "Survey/SurveyAdd.aspx";
        private const string Manage = "Survey/SurveyManagement.aspx";
        private const string Answers = "Survey/SurveyAnswers.aspx";

        private static string Text(HttpResponseMessage r)
        {
            // Fails with the status and body on anything but 200, so a redirect or error stops the
            // test here rather than in a later check on the markup.
            Site.Assert200(r, "Survey");
            return r.Content.ReadAsStringAsync().Result;
        }

        private static Dictionary<string, string> F(params string[] kv)
        {
            // kv must hold an even count: name, value, name, value; a name given twice keeps its
            // last value.
            Dictionary<string, string> d = new Dictionary<string, string>();
            for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
            return d;
        }

        private static Site Admin()
        {
            // Both rights are needed: the last test shows each of the two pages redirects to
            // Err_NoRight.aspx without its own right.
            return Site.SignedIn("SurveyAddSEE", "SurveyManagementSEE");
        }

        private static string NewTheme()
        {
            // The first eight hex digits of a new GUID, such as 调查3f9a01bc, so each run gets a
            // theme the add page won't refuse as repeated.
            return "调查" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        private static int SurveyId(string theme)
        {
            // The theme is unique to the test, so the first ID found is this test's survey.
            return Convert.ToInt32(SqlHelper.Scalar("SELECT ID FROM Survey WHERE Theme=@t", SqlHelper.P("@t", theme)));
        }

        /// <summary>Saves a question in the dialog of SurveyAdd: the type chosen, then the option count, then the texts.</summary>
        private static string AddQuestion(Site site, string url, string page, string question, string type, params string[] options)
        {
            // Clicking 添加问题 opens the question dialog.
            page = Text(site.PostBack(url, page, F("btnTian", "添加问题")));
            // Naming ddltype as the event target acts like the dropdown's auto-postback, so the
            // answer shows the controls for that type; -1 leaves the option count unchosen.
            page = Text(site.PostBack(url, page, F("txtTName", question, "ddltype", type, "ddlNumber", "-1"), "ddltype"));
            // A text question has no options, so its count stays -1; btnq with its caption is the
            // save click.
            Dictionary<string, string> fields = F("txtTName", question, "ddltype", type, "ddlNumber", options.Length == 0 ? "-1" : options.Length.ToString(), "btnq", "保存问题");
            if (options.Length > 0)
            {
                // Choosing the count renders that many option rows in dlistOne, named
                // dlistOne$ctl00$txtoN, ctl01 and so on; three options fill ctl00 to ctl02, and
                // this naming holds for at most ten options.
                page = Text(site.PostBack(url, page, F("txtTName", question, "ddltype", type, "ddlNumber", options.Length.ToString()), "ddlNumber"));
                for (int i = 0; i < options.Length; i++) fields["dlistOne$ctl0" + i + "$txtoN"] = options[i];
            }
            // The save is posted from the page that shows the option rows, so their boxes exist in
            // the form.
            return Text(site.PostBack(url, page, fields));
        }

        /// <summary>The theme saved on SurveyAdd; returns the page that follows.</summary>
        private static string SaveTheme(Site site, string theme, string maturity)
        {
            // The form comes from a fresh GET of SurveyAdd with no id in the URL, so the theme is
            // posted as a new one.
            return Text(site.PostBack(Add, site.GetText(Add), F("txtName", theme, "txtMatureTime", maturity, "btnSeve", "保存")));
        }

        /// <summary>A survey built on SurveyAdd with a single choice (红/绿/蓝), a multiple choice (苹果/梨) and a text question, then enabled; returns its id.</summary>
        private static int NewSurvey(string theme, string maturity = "2030-06-01 08:00")
        {
            Site site = Admin();
            string page = SaveTheme(site, theme, maturity);
            page = AddQuestion(site, Add, page, "颜色", "1", "红", "绿", "蓝");
            page = AddQuestion(site, Add, page, "水果", "2", "苹果", "梨");
            page = AddQuestion(site, Add, page, "建议", "0");
            // Enabling is posted from the page left by the last question, which still belongs to
            // the survey saved by SaveTheme.
            Assert.Contains("启用成功", Text(site.PostBack(Add, page, F("btnOk", "启用"))));
            return SurveyId(theme);
        }

        /// <summary>A user of the authority server (so the result pages can name them); returns the id.</summary>
        private static string NewUser(string name)
        {
            AuthorityServiceClient client = Site.Authority();
            client.AddUser(new User { LoginName = name, UserCName = name }, "1|1");
            // Login and name are both set to name, so searching by name finds this user; [0] takes
            // the first match.
            return client.GetUserByCon("", name, "")[0].ID;
        }

        /// <summary>Answers the survey on SurveyAnswersInfo: the letter for the single choice, the letters for the multiple choice, the text.</summary>
        private static string Answer(Site site, int id, string single, string[] multiple, string text)
        {
            string url = "Survey/SurveyAnswersInfo.aspx?id=" + id;
            string page = site.GetText(url);
            Dictionary<string, string> fields = F("btnti", "提交");
            // The single choice is dataListOne's first item (ctl00): its radio group name is read
            // from the page and given the letter; a null single leaves that question blank.
            if (single != null) fields[Regex.Match(page, "name=\"(dataListOne\\$ctl00\\$rbt\\d+)\"").Groups[1].Value] = single;
            // The multiple choice is the second item (ctl01); each checkbox is found by its value
            // letter, and an empty array leaves that question blank.
            foreach (string letter in multiple) fields[Regex.Match(page, "name=\"(dataListOne\\$ctl01\\$[^\"]+)\" value=\"" + letter + "\"").Groups[1].Value] = letter;
            // The page's only textarea takes the text answer.
            fields[Regex.Match(page, "<textarea[^>]*name=\"([^\"]+)\"").Groups[1].Value] = text;
            return Text(site.PostBack(url, page, fields));
        }

        /// <summary>The event target of the row's command link (the row found by its text).</summary>
        private static string Command(string html, string grid, string text, string link)
        {
            // Takes the first table row holding text, reads the grid's control prefix in it (e.g.
            // gvSyrvey$ctl03) and adds the link id, giving gvSyrvey$ctl03$ibtnEdit as the event
            // target; First throws if no row matches.
            Match row = Regex.Matches(html, "<tr.*?</tr>", RegexOptions.Singleline).Cast<Match>().First(m => m.Value.Contains(text));
            return Regex.Match(row.Value, grid + "\\$ctl\\d+").Value + "$" + link;
        }

        private static string Row(string html, string text)
        {
            // Null when no row holds the text.
            return Regex.Matches(html, "<tr.*?</tr>", RegexOptions.Singleline).Cast<Match>().Select(m => m.Value).FirstOrDefault(r => r.Contains(text));
        }

        [Fact]
        public void AnAdministratorBuildsASurveyEditsItAndEnablesItFromTheList()
        {
            string theme = NewTheme();
            Site site = Admin();
            string page = SaveTheme(site, theme, "2030-06-01 08:00");
            Assert.Contains("添加成功,请添加问题", page);
            page = AddQuestion(site, Add, page, "颜色", "1", "红", "绿", "蓝");
            Assert.Contains("问题添加成功", page);
            page = AddQuestion(site, Add, page, "水果", "2", "苹果", "梨");
            // A choice with its two option rows shown, then changed to free text, is saved without options.
            page = Text(site.PostBack(Add, page, F("btnTian", "添加问题")));
            page = Text(site.PostBack(Add, page, F("txtTName", "建议", "ddltype", "1", "ddlNumber", "-1"), "ddltype"));
            page = Text(site.PostBack(Add, page, F("txtTName", "建议", "ddltype", "1", "ddlNumber", "2"), "ddlNumber"));
            page = Text(site.PostBack(Add, page, F("txtTName", "建议", "ddltype", "0", "ddlNumber", "2"), "ddltype"));
            page = Text(site.PostBack(Add, page, F("txtTName", "建议", "ddltype", "0", "ddlNumber", "2", "btnq", "保存问题")));
            // Whitespace is collapsed so the three grid rows match in the order added, whatever
            // the line breaks.
            Assert.Matches("<td>颜色</td><td>单选题</td>.*<td>水果</td><td>多选题</td>.*<td>建议</td><td>问答题</td>", Regex.Replace(page, "\\s+", " "));

            string list = site.GetText(Manage);
            // A new survey is listed as 停用 until it is enabled.
            Assert.Contains("<td>停用</td>", Row(list, theme));
            // The edit command answers with a redirect that Site doesn't follow, so its Location
            // is compared.
            HttpResponseMessage edit = site.PostBack(Manage, list, F(), Command(list, "gvSyrvey", theme, "ibtnEdit"));
            int id = SurveyId(theme);
            string url = "Survey/SurveyAdd.aspx?id=" + id + "&num=0";
            Assert.Equal("/" + url, edit.Headers.Location.OriginalString);

            page = site.GetText(url);
            Assert.Contains("value=\"2030-06-01 08:00\"", page);
            Assert.Contains("修改成功", Text(site.PostBack(url, page, F("txtName", theme, "txtMatureTime", "2031-01-02 09:30", "btnSeve", "保存"))));
            // An image button counts as clicked when name.x and name.y are posted, as a browser
            // sends them.
            page = Text(site.PostBack(url, page, F("ibtti.x", "3", "ibtti.y", "3")));
            // The row is matched by its cell so the colour question's edit link is taken, not
            // another row's.
            page = Text(site.PostBack(url, page, F(), Command(page, "gvSyrveySubject", "<td>颜色</td>", "ibtnEdit")));
            Assert.Contains("value=\"蓝\"", page);
            Assert.Contains("修改问题成功", Text(site.PostBack(url, page, F("txtTName", "喜欢的颜色", "ddltype", "1", "ddlNumber", "3",
                "dlistOne$ctl00$txtoN", "红", "dlistOne$ctl01$txtoN", "绿", "dlistOne$ctl02$txtoN", "黄", "btnq", "保存问题"))));

            list = site.GetText(Manage);
            Assert.Contains("启用成功", Text(site.PostBack(Manage, list, F(), Command(list, "gvSyrvey", theme, "ibtnEnable"))));
            // After enabling, the row shows the changed maturity time and 可用.
            Assert.Contains("<td>2031/1/2 9:30:00</td><td>可用</td>", Row(site.GetText(Manage), theme));
            // Options are kept as one string of letter&text entries each ended by |, with a
            // matching counts string at 0 before any answer; Scalar reads the first row the join
            // returns.
            Assert.Equal("喜欢的颜色|1|A&红|B&绿|C&黄||A&0|B&0|C&0|", SqlHelper.Scalar("SELECT CONCAT(s.Questions, '|', s.InvestigationTypes, '|', o.Contents, '|', o.times) FROM SurveySubject s JOIN SurveyOption o ON o.SubjectID=s.ID WHERE s.SurveyID=@id", SqlHelper.P("@id", id)));
            // Still three questions: the edit replaced the colour question instead of adding one.
            Assert.Equal(3, SqlHelper.Count("SELECT COUNT(*) FROM SurveySubject WHERE SurveyID=@id", SqlHelper.P("@id", id)));
        }

        [Fact]
        public void AUserAnswersAnOpenSurveyAndReviewsTheAnswers()
        {
            string theme = NewTheme();
            int id = NewSurvey(theme);
            string user = NewUser("答" + theme);
            // The user answers under the ticket of the user just made, so the answer is stored
            // against that id.
            Site site = Site.SignedInAs(user, "u" + user, "答" + theme);

            string list = site.GetText(Answers);
            // The list shows the theme and the creator's name taken from the admin ticket.
            Assert.Contains("<td>" + theme + "</td><td>张三</td>", list);
            HttpResponseMessage open = site.PostBack(Answers, list, F(), Command(list, "gvSyrvey", theme, "ibtnEdit"));
            Assert.Equal("/Survey/SurveyAnswersInfo.aspx?id=" + id, open.Headers.Location.OriginalString);
            // B for the single choice, A and B for the multiple choice, and a text.
            Assert.Contains("提交成功", Answer(site, id, "B", new[] { "A", "B" }, "多些活动"));

            // SurveyEdits shows this user's own answers with the letters joined by commas.
            string mine = site.GetText("Survey/SurveyEdits.aspx?id=" + id);
            Assert.Contains("（已经回答）", mine);
            Assert.Contains("选择的答案：B<", mine);
            Assert.Contains("选择的答案：A,B<", mine);
            Assert.Contains(">多些活动<", mine);
            // answered: the answer link of its row is off
            Assert.DoesNotContain("ibtnEdit&#39;", Row(site.GetText(Answers), theme));
        }

        [Fact]
        public void TheResultsCountTheAnswersPerOptionAndListWhoAnswered()
        {
            string theme = NewTheme();
            int id = NewSurvey(theme);
            string first = NewUser("甲" + theme), second = NewUser("乙" + theme);
            // The two answers give the single choice B twice, and the multiple choice A twice and
            // B once.
            Answer(Site.SignedInAs(first, "a" + first, "甲" + theme), id, "B", new[] { "A" }, "意见甲");
            Answer(Site.SignedInAs(second, "b" + second, "乙" + theme), id, "B", new[] { "A", "B" }, "意见乙");

            Site site = Admin();
            string results = Regex.Replace(site.GetText("Survey/SurveyUsera.aspx?id=" + id), "\\s+", " ");
            // Each count is drawn as that many img tags followed by N 次; for the single choice
            // that is A 0, B 2, C 0.
            Assert.Matches("<b>A</b> <font></font>0 次<br /><br /><b>B</b> <font>(<img [^>]*/>){2}</font>2 次<br /><br /><b>C</b> <font></font>0 次", results);
            // For the multiple choice that is A 2, B 1.
            Assert.Matches("<b>A</b> <font>(<img [^>]*/>){2}</font>2 次<br /><br /><b>B</b> <font>(<img [^>]*/>){1}</font>1 次", results);
            Assert.Contains("<tr><td>1</td><td>2</td><td></td></tr><tr><td>2</td><td>1</td><td></td></tr>", results);
            // lblnum counts the two users who answered.
            Assert.Contains("<span id=\"lblnum\">2</span>", results);
            Assert.Contains(">甲" + theme + "</a>", results);
            Assert.Contains(">乙" + theme + "</a>", results);

            string page = site.GetText("Survey/SurveyUsera.aspx?id=" + id);
            // Takes the postback target of the link whose text is the first user's name; &#39; is
            // the escaped quote around the __doPostBack arguments.
            string link = Regex.Match(page, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">甲" + theme).Groups[1].Value;
            HttpResponseMessage one = site.PostBack("Survey/SurveyUsera.aspx?id=" + id, page, F(), link);
            // The redirect carries the chosen user's id, which leads to that user's answers.
            Assert.Equal("/Survey/SurveyAnSelect.aspx?id=" + id + "&userid=" + first, one.Headers.Location.OriginalString);
            string answers = site.GetText(one.Headers.Location.OriginalString);
            Assert.Contains("选择的答案：A<", answers);
            Assert.Contains(">意见甲<", answers);
            // SurveyInfo lists the multiple choice's options by letter.
            Assert.Contains("选项：A：苹果 B：梨", site.GetText("Survey/SurveyInfo.aspx?id=" + id));
        }

        [Fact]
        public void WithdrawnAndExpiredSurveysAreNotOfferedForAnswering()
        {
            string withdrawn = NewTheme(), expired = NewTheme(), open = NewTheme();
            NewSurvey(withdrawn);
            // A maturity time already past makes this survey expired at once.
            NewSurvey(expired, "2020-01-01 08:00");
            NewSurvey(open);
            Site admin = Admin();
            string list = admin.GetText(Manage);
            // Revocation also takes the survey off the management list.
            Assert.Contains("撤销成功", Text(admin.PostBack(Manage, list, F(), Command(list, "gvSyrvey", withdrawn, "ibtnRevocation"))));
            Assert.DoesNotContain(withdrawn, admin.GetText(Manage));

            // A fresh user who has answered nothing, so only state and maturity decide what is
            // offered.
            string offered = Site.SignedInAs(NewUser("看" + open), "x", "看").GetText(Answers);
            Assert.Contains(open, offered);
            Assert.DoesNotContain(withdrawn, offered);
            Assert.DoesNotContain(expired, offered);
        }

        [Fact]
        public void TheReminderBoxListsTheOpenSurveysTheUserHasNotAnswered()
        {
            string answered = NewTheme(), waiting = NewTheme(), expired = NewTheme();
            int answeredId = NewSurvey(answered), waitingId = NewSurvey(waiting), expiredId = NewSurvey(expired, "2020-01-01 08:00");
            string user = NewUser("框" + waiting);
            Answer(Site.SignedInAs(user, "k" + user, "框"), answeredId, "A", new[] { "B" }, "好");

            // as remind.aspx and manframe_new host it (in the site's culture): the user id set, the control loaded, Count read
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("zh-CN");
            // The control is made without a page, so the controls its markup would create are set
            // into its private fields by reflection; DataKeyField id makes DataKeys hold survey
            // ids.
            UserControls_SurveyMsInfo box = new UserControls_SurveyMsInfo();
            DataList dlone = new DataList { DataKeyField = "id" };
            BindingFlags field = BindingFlags.NonPublic | BindingFlags.Instance;
            typeof(UserControls_SurveyMsInfo).GetField("dlone", field).SetValue(box, dlone);
            typeof(UserControls_SurveyMsInfo).GetField("tab", field).SetValue(box, new HtmlGenericControl("div"));
            typeof(UserControls_SurveyMsInfo).GetField("divt", field).SetValue(box, new HtmlGenericControl("div"));
            box.UserId = user;
            // BindData is private and fills dlone for UserId, so UserId must be set first.
            typeof(UserControls_SurveyMsInfo).GetMethod("BindData", field).Invoke(box, null);
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            // The ids bound are read back from DataKeys.
            List<string> listed = dlone.DataKeys.Cast<object>().Select(k => k.ToString()).ToList();
            Assert.Contains(waitingId.ToString(), listed);
            Assert.DoesNotContain(answeredId.ToString(), listed);
            Assert.DoesNotContain(expiredId.ToString(), listed);
            Assert.Equal(1, box.Count);
        }

        [Fact]
        public void TheSurveyPagesRefuseIncompleteOrRepeatedInput()
        {
            string theme = NewTheme();
            Site site = Admin();
            string page = SaveTheme(site, theme, "2030-06-01 08:00");
            // A second save of the same theme from a fresh form is refused.
            Assert.Contains("调查主题不能重复", SaveTheme(site, theme, "2030-06-01 08:00"));
            Assert.Contains("该调查还没有添加提问", Text(site.PostBack(Add, page, F("btnOk", "启用"))));
            // page isn't reassigned by these calls, so each refused attempt starts again from the
            // page after the theme was saved.
            Assert.Contains("选项答案不能重复", AddQuestion(site, Add, page, "颜色", "1", "红", "红"));
            Assert.Contains("选项答案中不能存在“|”，“&”符号", AddQuestion(site, Add, page, "颜色", "1", "红|", "绿"));
            Assert.Contains("请选择问题类型", Text(site.PostBack(Add, page, F("txtTName", "颜色", "ddltype", "-1", "btnq", "保存问题"))));
            // None of the refused questions were stored, and the survey was never enabled: State
            // stays 0.
            int id = SurveyId(theme);
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM SurveySubject WHERE SurveyID=@id", SqlHelper.P("@id", id)));
            Assert.Equal("0", SqlHelper.Scalar("SELECT State FROM Survey WHERE ID=@id", SqlHelper.P("@id", id)).ToString());

            // a question left blank: nothing is stored and no option counted
            int open = NewSurvey(NewTheme());
            // The multiple choice gets no letters, so one question is blank and the whole
            // submission is refused.
            Assert.Contains("你还有未完成的题目", Answer(Site.SignedIn(), open, "A", new string[0], "好"));
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM SurveyAnswers WHERE SurveyID=@id", SqlHelper.P("@id", open)));
            // Before any answer each count in times is 0, so a 1 anywhere would mean an option was
            // counted.
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM SurveyOption o JOIN SurveySubject s ON s.ID=o.SubjectID WHERE s.SurveyID=@id AND o.times LIKE '%1%'", SqlHelper.P("@id", open)));

            // Each page needs its own right code, and without it redirects to Err_NoRight.aspx;
            // Site follows no redirects, so Location is read.
            Assert.EndsWith("/Err_NoRight.aspx", Site.SignedIn("SurveyAddSEE").Get(Manage).Headers.Location.ToString());
            Assert.EndsWith("/Err_NoRight.aspx", Site.SignedIn("SurveyManagementSEE").Get(Add).Headers.Location.ToString());
        }
    }
}
