/*
 * Signs in as different users and drives the system-management pages through HTTP postbacks:
 * notices, the personal reminder calendar, operation and login logs, login-time exemptions,
 * licence and plan urging, and two staff-comparison pages. Each test seeds its own data, either
 * through the page or straight into the database with SqlHelper or a BFL instance. It then replays
 * form fields on the page text from the previous response, so that view state carries from step to
 * step. Results are checked against both the rendered HTML and the database rows. Names made with
 * Unique and random user IDs or dates keep each run's rows apart from earlier data.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using LMS.BFL;
using LMS.DAL;
using LMS.Model;
using SMART_Authority.Model;
using Xunit;

namespace LMS.Tests
{
    /// <summary>Notices, the personal calendar, logs, urging, login-time exemptions and the staff comparison.</summary>
    public class SysManageTests
    {
        /// <summary>
        /// Runs once before any test in the class, so every Site created below uses the site
        /// configuration.
        /// </summary>
        static SysManageTests() { Site.UseSiteConfig(); }

        /// <summary>
        /// Fails the test unless the response is 200, then reads the body synchronously. Almost
        /// every step passes its page through here, so a redirect or error stops the test at that
        /// step.
        /// </summary>
        private static string Text(HttpResponseMessage r)
        {
            Site.Assert200(r, "SysManage");
            return r.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Turns alternating name, value arguments into form fields. For example, F("a", "1", "b",
        /// "2") gives {a:1, b:2}. The count must be even, or kv[i + 1] throws. A repeated name
        /// keeps its last value. F() gives an empty set for postbacks driven only by an event
        /// target.
        /// </summary>
        private static Dictionary<string, string> F(params string[] kv)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
            return d;
        }

        /// <summary>
        /// Appends the first 8 hex digits of a new GUID, so titles and unit names from one run do
        /// not match rows from another.
        /// </summary>
        private static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// Returns the first table row, matched lazily across lines, whose markup contains the
        /// text, or null when no row does. Several tests assert null to prove a row is absent.
        /// </summary>
        private static string Row(string html, string text)
        {
            return Regex.Matches(html, "<tr.*?</tr>", RegexOptions.Singleline).Cast<Match>().Select(m => m.Value).FirstOrDefault(r => r.Contains(text));
        }

        /// <summary>Picks the users under the root organisation in the page's ChooseUserAdvance1 and confirms.</summary>
        private static string Choose(Site site, string url, string page, params string[] ids)
        {
            // Finds the tree node labelled 总公司 in the picker's postback call, where the quotes are
            // HTML-encoded as &#39;, and takes its sel|digits argument.
            string node = Regex.Match(page, "ChooseUserAdvance1\\$tree&#39;,&#39;(sel\\|[0-9_]+)&#39;\\)\"[^>]*>总公司<").Groups[1].Value;
            // Posting that argument with the tree as event target loads the node's users into the
            // left list, which the later steps select from.
            page = Text(site.PostBack(url, page, F("__EVENTARGUMENT", node), "ChooseUserAdvance1$tree"));
            foreach (string id in ids)
            {
                // Each ID is moved right in its own postback, starting from the page the previous
                // move returned.
                page = Text(site.PostBack(url, page, F("ChooseUserAdvance1$lstLeftList", id, "ChooseUserAdvance1$btnToRight", ">")));
            }
            // Confirms the picker and returns the host page with the chosen users in place.
            return Text(site.PostBack(url, page, F("ChooseUserAdvance1$btnSave", "确定")));
        }

        [Fact]
        public void AnAdministratorAddsEditsAndDeletesANoticeWhichUsersFindAndRead()
        {
            string title = Unique("公告");
            Site admin = Site.SignedIn("AfficheSEE");
            string add = "SysManage/AfficheAddEFRM.aspx";
            // The save redirects to the list page instead of returning 200, so the Location header
            // is checked rather than the body.
            HttpResponseMessage r = admin.PostBack(add, admin.GetText(add), F("txtTitle", title, "txtContent", "明天停电", "txtMatureTime", "2030-05-01", "txtRemark", "备注", "btnSave", "保存"));
            Assert.Contains("AfficheLFRM.aspx", r.Headers.Location.ToString());
            // The unique title is the only way to find the new notice's ID, which the edit, read
            // and delete steps need.
            int id = Convert.ToInt32(SqlHelper.Scalar("SELECT AfficheID FROM Affiche WHERE Title=@t", SqlHelper.P("@t", title)));

            string list = "SysManage/AfficheLFRM.aspx";
            string page = Text(admin.PostBack(list, admin.GetText(list), F("txtinfo", title, "btnOK", "查询")));
            Assert.Contains("2030-05-01", Row(page, title));
            // The row is expected to show the signed-in administrator as publisher.
            Assert.Contains("张三", Row(page, title));

            // The same add page edits when given ?Id=.
            string edit = add + "?Id=" + id;
            r = admin.PostBack(edit, admin.GetText(edit), F("txtTitle", title + "改", "txtContent", "后天停电", "txtMatureTime", "2030-06-01", "txtRemark", "", "btnSave", "保存"));
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM Affiche WHERE AfficheID=@id AND Title=@t AND Contents='后天停电' AND MatureTime='2030-06-01'",
                SqlHelper.P("@id", id), SqlHelper.P("@t", title + "改")));

            // An ordinary user searches the select page, which must show the edited title and a
            // total of exactly 1.
            Site user = Site.SignedInAs("2", "lisi", "李四");
            string select = "SysManage/AfficheSelect.aspx";
            page = Text(user.PostBack(select, user.GetText(select), F("txtinfo", title, "btnOk", "查询")));
            Assert.Contains(title + "改", page);
            Assert.Matches("共 <span[^>]*>1<", page);
            // A Site with no sign-in reads the detail page.
            string info = new Site().GetText("SysManage/AfficheInfo.aspx?id=" + id);
            Assert.Contains("后天停电", info);

            page = Text(admin.PostBack(list, admin.GetText(list), F("txtinfo", title, "btnOK", "查询")));
            // Takes the grid checkbox name from the notice's row, because the ctl index depends on
            // where the row falls in the grid.
            string box = Regex.Match(Row(page, title), "name=\"(gvAffiche\\$ctl\\d+\\$chkSel)\"").Groups[1].Value;
            page = Text(admin.PostBack(list, page, F("txtinfo", title, box, "on", "btnDel", "删除")));
            Assert.Contains("删除成功", page);
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM Affiche WHERE AfficheID=@id", SqlHelper.P("@id", id)));
            // Once the notice is deleted, the detail page for its ID shows the not-found message
            // instead of failing.
            Assert.Contains("该公告可能已经被删除", new Site().GetText("SysManage/AfficheInfo.aspx?id=" + id));
        }

        [Fact]
        public void NoticesPastTheirDateAreNotListedForUsersAndAPastDateIsRefused()
        {
            string title = Unique("旧公告");
            // Inserted through the BFL with a maturity date of yesterday, because the add page
            // refuses past dates, as checked below.
            AfficheBFL.Instance.AddAffiche(new Affiche { Title = title, Contents = "x", Publisher = "张三", PublishTime = DateTime.Now.AddDays(-9), MatureTime = DateTime.Today.AddDays(-1) });
            Site user = Site.SignedInAs("2", "lisi", "李四");
            string select = "SysManage/AfficheSelect.aspx";
            // The lbltwo count is 0, so an expired notice is hidden from users even when searched
            // by its exact title.
            Assert.Matches("id=\"lbltwo\">0<", Text(user.PostBack(select, user.GetText(select), F("txtinfo", title, "btnOk", "查询"))));

            Site admin = Site.SignedIn("AfficheSEE");
            string add = "SysManage/AfficheAddEFRM.aspx";
            string late = Unique("过期");
            Assert.Contains("到期时间不能小于当前时间", Text(admin.PostBack(add, admin.GetText(add), F("txtTitle", late, "txtContent", "x", "txtMatureTime", "2001-01-01", "btnSave", "保存"))));
            Assert.Contains("公告内容不能为空", Text(admin.PostBack(add, admin.GetText(add), F("txtTitle", late, "txtContent", "", "txtMatureTime", "2030-01-01", "btnSave", "保存"))));
            // Neither refused title reached the table.
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM Affiche WHERE Title=@t", SqlHelper.P("@t", late)));
            // A session signed in without the AfficheSEE argument is redirected to the no-right
            // page from both the list and the add page.
            Assert.Contains("Err_NoRight.aspx", Site.SignedIn().Get("SysManage/AfficheLFRM.aspx").Headers.Location.ToString());
            Assert.Contains("Err_NoRight.aspx", Site.SignedIn().Get(add).Headers.Location.ToString());
        }

        /// <summary>The calendar's postback argument for a day (days since 2000-01-01).</summary>
        private static string Day(DateTime d)
        {
            // For example, 2000-01-11 gives "10". Whole days are counted from the date part, so
            // the time of day never shifts the result.
            return ((int)(d.Date - new DateTime(2000, 1, 1)).TotalDays).ToString();
        }

        [Fact]
        public void AUserAddsEditsAndDeletesAReminderOnTheCalendar()
        {
            // A random ID from 5000 to 104999 gives a user with no earlier reminders, so the final
            // count of 0 measures only this test.
            string userId = (5000 + new Random().Next(100000)).ToString();
            Site site = Site.SignedInAs(userId, "u" + userId, "王五");
            string url = "Remind/RemindInfo.aspx";
            DateTime day = DateTime.Today.AddDays(3);
            // Selecting the day on CalendarRemind comes before 添加提醒, so the form opens for that
            // day.
            string page = Text(site.PostBack(url, site.GetText(url), F("__EVENTARGUMENT", Day(day)), "CalendarRemind"));
            page = Text(site.PostBack(url, page, F("btnTian", "添加提醒")));
            // A span from day to day+2 at 09:30, with rbtlist set to 1.
            page = Text(site.PostBack(url, page, F("tm", "rbtnTimeSpan1", "txtTSS1", day.ToString("yyyy-MM-dd"), "txtTSE1", day.AddDays(2).ToString("yyyy-MM-dd"),
                "ddlh", "9", "ddlm", "30", "rbtlist", "1", "txtTitle1", "开会", "txtContent1", "三楼", "btnSave", "保存")));
            Assert.Contains("添加成功", page);
            Assert.Contains("开会", Row(page, "时间段"));
            // Type 1 marks a span. The stored start is day plus 9.5 hours, from ddlh 9 and ddlm
            // 30, and the end is day+2 at 09:30. IsSustain is expected to be 1.
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM DailyArrange WHERE UserID=@u AND Type=1 AND StartTime=@s AND EndTime=@e AND Detail='三楼' AND IsSustain=1",
                SqlHelper.P("@u", userId), SqlHelper.P("@s", day.AddHours(9.5)), SqlHelper.P("@e", day.AddDays(2).AddHours(9.5))));

            // The span shows on each of its days.
            page = Text(site.PostBack(url, page, F("__EVENTARGUMENT", Day(day.AddDays(2))), "CalendarRemind"));
            // Opening the reminder from the span's last day proves it is listed there too. The
            // edit button's name is taken from the row, since its ctl index varies.
            string edit = Regex.Match(Row(page, "<td>开会</td>"), "dlist\\$ctl\\d+\\$ibtnEdit").Value;
            page = Text(site.PostBack(url, page, F(), edit));
            // The form shows the stored repeat choice.
            Assert.Matches("name=\"rbtlist\" value=\"1\" checked=\"checked\"", page);
            // Switching to a single time point at 14:00 changes the stored Type to 2.
            page = Text(site.PostBack(url, page, F("tm", "rbtnTimePoint1", "txtTP1", day.ToString("yyyy-MM-dd") + " 14:00", "rbtlist", "1", "txtTitle1", "改期", "txtContent1", "二楼", "btnSave", "保存")));
            Assert.Contains("修改成功", page);
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM DailyArrange WHERE UserID=@u AND Type=2 AND StartTime=@s AND Title='改期'",
                SqlHelper.P("@u", userId), SqlHelper.P("@s", day.AddHours(14))));

            page = Text(site.PostBack(url, page, F("__EVENTARGUMENT", Day(day)), "CalendarRemind"));
            // The reminder now lies only on its start day, so the delete button is taken from that
            // day's list.
            page = Text(site.PostBack(url, page, F(), Regex.Match(Row(page, "<td>改期</td>"), "dlist\\$ctl\\d+\\$ibtnDelte").Value));
            Assert.Contains("删除成功", page);
            // Counting every row for the user proves the edit replaced the reminder in place
            // rather than adding a second one.
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM DailyArrange WHERE UserID=@u", SqlHelper.P("@u", userId)));
        }

        [Fact]
        public void ASpanEndingBeforeItStartsOrWithoutDatesIsRefused()
        {
            string userId = (5000 + new Random().Next(100000)).ToString();
            Site site = Site.SignedInAs(userId, "u" + userId, "王五");
            string url = "Remind/RemindInfo.aspx";
            string page = Text(site.PostBack(url, site.GetText(url), F("__EVENTARGUMENT", Day(DateTime.Today)), "CalendarRemind"));
            page = Text(site.PostBack(url, page, F("btnTian", "添加提醒")));
            // The span ends the day before it starts.
            Assert.Contains("起始时间不能大于结束时间", Text(site.PostBack(url, page, F("tm", "rbtnTimeSpan1", "txtTSS1", "2030-03-05", "txtTSE1", "2030-03-04",
                "ddlh", "9", "ddlm", "0", "rbtlist", "0", "txtTitle1", "错", "txtContent1", "", "btnSave", "保存"))));
            // A time point with an empty value is refused with the time-span message.
            Assert.Contains("请填写正确的时间段", Text(site.PostBack(url, page, F("tm", "rbtnTimePoint1", "txtTP1", "", "rbtlist", "0", "txtTitle1", "错", "txtContent1", "", "btnSave", "保存"))));
            // Neither refused form left a row for the user.
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM DailyArrange WHERE UserID=@u", SqlHelper.P("@u", userId)));
        }

        [Fact]
        public void TheOperationLogIsSearchedByDayAndByPeriod()
        {
            // A random day between 2040 and about eight years later, so no other log entry is
            // likely to fall in the windows searched.
            DateTime day = new DateTime(2040, 1, 1).AddDays(new Random().Next(3000));
            string name = Unique("操作");
            // Logged at 10:00 on that day.
            LogOperateBFL.Instance.AddLogOperate(new LogOperate { UserId = "1", OperateName = name, ObjectName = "考试", OperateDetail = "详细", OperateDateTime = day.AddHours(10) });
            Site site = Site.SignedIn();
            string url = "SysManage/LogOperate.aspx";
            // A start time alone finds what was logged from then on.
            string page = Text(site.PostBack(url, site.GetText(url), F("txtSTime", day.ToString("yyyy-MM-dd"), "txtETime", "", "btnSearch", "查询")));
            Assert.Contains("张三", Row(page, name));
            // The window from day+1 to day+5 leaves out the 10:00 entry on day.
            page = Text(site.PostBack(url, page, F("txtSTime", day.AddDays(1).ToString("yyyy-MM-dd"), "txtETime", day.AddDays(5).ToString("yyyy-MM-dd"), "btnSearch", "查询")));
            Assert.DoesNotContain(name, page);
            // The end date is before the start, so the search is refused. The message says an end
            // equal to the start is refused as well.
            Assert.Contains("查询截止时间不能小于或等于开始时间", Text(site.PostBack(url, page, F("txtSTime", "2040-02-02", "txtETime", "2040-02-01", "btnSearch", "查询"))));
        }

        [Fact]
        public void TheLoginLogShowsTheAuthorityServersLoginsInThePeriod()
        {
            DateTime day = new DateTime(2040, 1, 1).AddDays(new Random().Next(3000));
            string browser = Unique("浏览器");
            // Written straight into the authority schema's LogLogin with the configured SysId, so
            // the page's subsystem filter includes it. The unique browser string marks the row.
            SqlHelper.Execute("INSERT INTO authority.LogLogin (LoginTime, UserID, SubSysId, Browser, IP) VALUES (@t, 1, @s, @b, '10.0.0.9')",
                SqlHelper.P("@t", day.AddHours(8)), SqlHelper.P("@s", ConfigurationManager.AppSettings["SysId"]), SqlHelper.P("@b", browser));
            Site site = Site.SignedIn();
            string url = "SysManage/loginLog.aspx";
            // A window from day to day+1 holds the 08:00 login.
            string page = Text(site.PostBack(url, site.GetText(url), F("txtStartDate", day.ToString("yyyy-MM-dd"), "txtEndDate", day.AddDays(1).ToString("yyyy-MM-dd"), "btnSearch", "查询")));
            Assert.Contains("10.0.0.9", Row(page, browser));
            page = Text(site.PostBack(url, page, F("txtStartDate", day.AddDays(1).ToString("yyyy-MM-dd"), "txtEndDate", day.AddDays(2).ToString("yyyy-MM-dd"), "btnSearch", "查询")));
            Assert.DoesNotContain(browser, page);
        }

        [Fact]
        public void AnAdministratorExemptsUsersFromTheLoginTimeLimitAndRemovesThem()
        {
            string unit = Unique("单位");
            // The test takes ids[1] as the user shown as unit+甲.
            string[] ids = Site.NewUnit(unit, "甲", "乙");
            Site site = Site.SignedIn();
            string url = "SysManage/UserTimeLimit.aspx";
            // btnUrge opens the picker on this page.
            string page = Text(site.PostBack(url, site.GetText(url), F("btnUrge", "添加人员")));
            page = Choose(site, url, page, ids[1]);
            page = Text(site.PostBack(url, page, F("btnt", "确定添加")));
            Assert.Contains("添加成功", page);
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM LoginTimeUserUnLimit WHERE UserID=@u", SqlHelper.P("@u", ids[1])));
            Assert.NotNull(Row(page, unit + "甲"));

            // The same user again: refused, nothing added.
            page = Text(site.PostBack(url, page, F("btnt", "确定添加")));
            Assert.Contains("已经添加了限制", page);
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM LoginTimeUserUnLimit WHERE UserID=@u", SqlHelper.P("@u", ids[1])));

            // Clicking the row's ibtnEdit button removes the exemption; the table count and the
            // missing row both show this.
            page = Text(site.PostBack(url, page, F(), Regex.Match(Row(page, unit + "甲"), "gvUserTimeLimit\\$ctl\\d+\\$ibtnEdit").Value));
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM LoginTimeUserUnLimit WHERE UserID=@u", SqlHelper.P("@u", ids[1])));
            Assert.Null(Row(page, unit + "甲"));
        }

        [Fact]
        public void AnAdministratorUrgesTheUsersOfAPostWhoLackALicence()
        {
            string unit = Unique("岗位");
            string[] ids = Site.NewUnit(unit, "甲", "乙");
            string licence = Unique("执照");
            // The licence is tied to post ids[0]. Only ids[2] holds it, so the page should list 甲
            // (ids[1]) and not 乙.
            int lid = SqlHelper.Insert("INSERT INTO License (Name, State, Deleted) VALUES (@n, 1, 0)", SqlHelper.P("@n", licence));
            SqlHelper.Execute("INSERT INTO LicensePost (LicenseID, PostID) VALUES (@l, @p)", SqlHelper.P("@l", lid), SqlHelper.P("@p", ids[0]));
            SqlHelper.Execute("INSERT INTO UserLicense (UserID, LicenseID, PostID) VALUES (@u, @l, @p)", SqlHelper.P("@u", ids[2]), SqlHelper.P("@l", lid), SqlHelper.P("@p", ids[0]));
            Site site = Site.SignedIn("UrgeLicenseSEE");
            string url = "SysManage/UrgeLicense.aspx";
            // Choosing the licence is a postback with ddlist as event target.
            string page = Text(site.PostBack(url, site.GetText(url), F("ddlist", lid.ToString()), "ddlist"));
            Assert.NotNull(Row(page, unit + "甲"));
            Assert.Null(Row(page, unit + "乙"));
            string box = Regex.Match(Row(page, unit + "甲"), "name=\"(gvLicense\\$ctl\\d+\\$chkSel)\"").Groups[1].Value;
            // btnUrge opens the message box for the ticked user, and btnt sends the text. The
            // checkbox and licence are posted again so the selection survives.
            page = Text(site.PostBack(url, page, F("ddlist", lid.ToString(), box, "on", "btnUrge", "督促所选人员")));
            page = Text(site.PostBack(url, page, F("ddlist", lid.ToString(), box, "on", "tbxMess", "请尽快考取", "btnt", "发送")));
            Assert.Contains("提交成功", page);
            // The message goes to ids[1] with the licence name as title, Comefrom 1 and unread
            // state 0.
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM SMessage WHERE RecID=@u AND Comefrom=1 AND Title=@t AND Contents='请尽快考取' AND ReadState=0",
                SqlHelper.P("@u", ids[1]), SqlHelper.P("@t", licence)));
            // An empty message text is refused.
            Assert.Contains("督促内容不能为空", Text(site.PostBack(url, page, F("ddlist", lid.ToString(), "tbxMess", "", "btnt", "发送"))));
        }

        [Fact]
        public void TwoStaffAreComparedOnLicencesHoursAndPoints()
        {
            string unit = Unique("对比");
            string[] ids = Site.NewUnit(unit, "甲", "乙");
            string licence = Unique("执照");
            int lid = SqlHelper.Insert("INSERT INTO License (Name, State, Deleted) VALUES (@n, 1, 0)", SqlHelper.P("@n", licence));
            // ids[1] holds the licence but has no hours or points. ids[2] has a learning total of
            // 150 and points 7 + 5 = 12.
            SqlHelper.Execute("INSERT INTO UserLicense (UserID, LicenseID) VALUES (@u, @l)", SqlHelper.P("@u", ids[1]), SqlHelper.P("@l", lid));
            SqlHelper.Execute("INSERT INTO LearnTime (UserID, Module, ModuleID, CourseID, TotalTime) VALUES (@u, 1, 0, 0, 150)", SqlHelper.P("@u", ids[2]));
            SqlHelper.Execute("INSERT INTO Points (UserID, Point) VALUES (@u, 7), (@u, 5)", SqlHelper.P("@u", ids[2]));
            Site site = Site.SignedIn();
            string url = "SysManage/StaffContrast.aspx";
            string page = Text(site.PostBack(url, site.GetText(url), F("btnXuser", "选择人员")));
            page = Choose(site, url, page, ids[1], ids[2]);
            // Ticks items 0, 2 and 3 of the type list, leaving item 1 out.
            page = Text(site.PostBack(url, page, F("cbltype$0", "1", "cbltype$2", "3", "cbltype$3", "4", "btnDui", "对比")));
            // Keeps the result tables that mention the unit. The order is expected to follow the
            // order of the picks.
            string[] cells = Regex.Matches(page, "<table>.*?</table>", RegexOptions.Singleline).Cast<Match>().Select(m => m.Value).Where(t => t.Contains(unit)).ToArray();
            Assert.Equal(2, cells.Length);
            Assert.Contains(licence, cells[0]);
            Assert.Matches("学时：</td><td>0<", cells[0]);
            Assert.Matches("积分：</td><td>0<", cells[0]);
            Assert.Contains("暂无", cells[1]);
            // For the stored total of 150, the page is expected to show 2.
            Assert.Matches("学时：</td><td>2<", cells[1]);
            // 7 + 5 = 12: the two Points rows are summed.
            Assert.Matches("积分：</td><td>12<", cells[1]);
        }

        [Fact]
        public void AnAdministratorUrgesTheUsersWhoHaveNotFinishedAPlan()
        {
            string unit = Unique("计划");
            string[] ids = Site.NewUnit(unit, "甲", "乙");
            string name = Unique("计划");
            int type = SqlHelper.Insert("INSERT INTO PlanType (Name) VALUES (@n)", SqlHelper.P("@n", "类" + name));
            // Open from 2000 to 2100, so the plan is current on any run date.
            int plan = SqlHelper.Insert("INSERT INTO Plan (TypeID, PlanName, Descrip, BeginTime, EndTime, IsCanApply, ApplyNum, State) VALUES (@t, @n, '简介', '2000-01-01', '2100-01-01', 1, 0, 1)",
                SqlHelper.P("@t", type), SqlHelper.P("@n", name));
            // Attaches the plan to unit ids[0]. The condition type is the ID of the authority's
            // bottom node.
            SqlHelper.Execute("INSERT INTO QueryCondition (Type, ComeFromCon, ConditionType, ConditionValue) VALUES (1, @p, @t, @o)",
                SqlHelper.P("@p", plan), SqlHelper.P("@t", Site.Authority().GetBottomNode().ID), SqlHelper.P("@o", ids[0]));
            int course = SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State) VALUES (0, @n, 1)", SqlHelper.P("@n", "课" + name));
            int activity = SqlHelper.Insert("INSERT INTO Activity (PlanID, Name, Type, ActivityID) VALUES (@p, '学习', 1, @c)", SqlHelper.P("@p", plan), SqlHelper.P("@c", course));
            // The learning condition on the activity has a GreaterEqual threshold of 30.
            SqlHelper.Execute("INSERT INTO Conditions (PlanID, ActivityID, ActivityType, ConditionType, GreaterEqual) VALUES (@p, @a, 1, 2, '30')", SqlHelper.P("@p", plan), SqlHelper.P("@a", activity));
            // ids[2] logged exactly 30 in module 3 for this plan and course. Since 30 ≥ 30 meets
            // the condition, only 甲 (ids[1]) stays listed as unfinished.
            SqlHelper.Execute("INSERT INTO LearnTime (UserID, Module, ModuleID, CourseID, TotalTime) VALUES (@u, 3, @p, @c, 30)",
                SqlHelper.P("@u", ids[2]), SqlHelper.P("@p", plan), SqlHelper.P("@c", course));
            Site site = Site.SignedIn();
            string url = "SysManage/UrgePlan.aspx";
            string page = Text(site.PostBack(url, site.GetText(url), F("ddlist", plan.ToString()), "ddlist"));
            Assert.Contains(name, Row(page, unit + "甲"));
            Assert.Null(Row(page, unit + "乙"));
            // The row's lbtnUrge link opens the message box for that one user, with no checkbox
            // needed.
            page = Text(site.PostBack(url, page, F("ddlist", plan.ToString()), Regex.Match(Row(page, unit + "甲"), "gvLicense\\$ctl\\d+\\$lbtnUrge").Value));
            page = Text(site.PostBack(url, page, F("ddlist", plan.ToString(), "tbxMess", "请尽快完成", "btnt", "发送")));
            Assert.Contains("提交成功", page);
            // Plan urging stores Comefrom 2, with the plan name as title.
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM SMessage WHERE RecID=@u AND Comefrom=2 AND Title=@t AND Contents='请尽快完成' AND ReadState=0",
                SqlHelper.P("@u", ids[1]), SqlHelper.P("@t", name)));
        }

        [Fact]
        public void TwoStaffAreComparedOnLicencesAbilitiesAndPoints()
        {
            string unit = Unique("比较");
            string[] ids = Site.NewUnit(unit, "甲", "乙");
            string licence = Unique("执照"), ability = Unique("能力");
            int lid = SqlHelper.Insert("INSERT INTO License (Name, State, Deleted) VALUES (@n, 1, 0)", SqlHelper.P("@n", licence));
            SqlHelper.Execute("INSERT INTO UserLicense (UserID, LicenseID) VALUES (@u, @l)", SqlHelper.P("@u", ids[1]), SqlHelper.P("@l", lid));
            int aid = SqlHelper.Insert("INSERT INTO Ability (Name, States, Deleted) VALUES (@n, 1, 0)", SqlHelper.P("@n", ability));
            // ids[1] holds the licence. ids[2] holds the ability with State 1 and has points 7 + 5
            // = 12.
            SqlHelper.Execute("INSERT INTO AbilityAchieve (UserID, AbilityID, State) VALUES (@u, @a, 1)", SqlHelper.P("@u", ids[2]), SqlHelper.P("@a", aid));
            SqlHelper.Execute("INSERT INTO Points (UserID, Point) VALUES (@u, 7), (@u, 5)", SqlHelper.P("@u", ids[2]));
            Site site = Site.SignedIn();
            string url = "SysManage/text.aspx";
            string page = Text(site.PostBack(url, site.GetText(url), F("btnXuser", "选择人员")));
            page = Choose(site, url, page, ids[1], ids[2]);
            // Ticks items 0, 1 and 2 of the type list.
            page = Text(site.PostBack(url, page, F("cbltype$0", "1", "cbltype$1", "2", "cbltype$2", "3", "btnDui", "对比")));
            // Splits the page at each person's name row, so each part holds one person's block.
            // Skip(1) drops the markup before the first block.
            string[] cells = page.Split(new[] { "<tr><td>姓名：" }, StringSplitOptions.None).Skip(1).ToArray();
            Assert.Equal(2, cells.Length);
            Assert.Contains(licence, cells[0]);
            Assert.Matches("能力：</td><td>暂无", cells[0]);
            Assert.Matches("积分：</td><td>0分<", cells[0]);
            // Both blocks also list the ability with a value: 3 for the person without it and 10
            // for the holder.
            Assert.Contains(ability + "</td><td>3<", cells[0]);
            Assert.Matches("执照：</td><td>暂无", cells[1]);
            Assert.Matches("能力：</td><td>" + ability, cells[1]);
            Assert.Contains(ability + "</td><td>10<", cells[1]);
            // This page appends 分 to the point total, 12 for ids[2].
            Assert.Matches("积分：</td><td>12分<", cells[1]);
        }
    }
}
