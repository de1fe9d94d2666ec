/*
 * Integration tests for the reminder panel and the home and intro pages. Most tests read a count
 * or label, insert rows with SqlHelper, read the page again and compare the two, so they hold even
 * though the shared database already contains other data. Reminder tests use the bare number from
 * remindAjax.aspx and remind.aspx?ajax=1, which returns 200 while idle and redirects to busy.aspx
 * once something waits. Ranking tests use AboveTop to pick values larger than any existing
 * per-user total, so the new user ranks first. The ErrLog test writes files into the web folder
 * and removes them in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using LMS.DAL;
using Xunit;

namespace LMS.Tests
{
    /// <summary>The reminder panel, its count and busy signal, and the home pages' figures.</summary>
    public class HomeTests
    {
        /// <summary>
        /// Runs once, before any test in this class, so every SqlHelper and Site call below happens
        /// after Site.UseSiteConfig.
        /// </summary>
        static HomeTests() { Site.UseSiteConfig(); }

        private static string NewUserId()
        {
            // Gives a nine-digit numeric id as a string; each call creates its own Random.
            return new Random().Next(100000000, 999999999).ToString();
        }

        /// <summary>A new user who has answered every open survey (the surveys box counts those for everyone); returns the id.</summary>
        private static string NewIdleUserId()
        {
            string user = NewUserId();
            // Inserts one answer row for each survey with State=1 whose Maturity is still ahead.
            // This leaves nothing open for the user, so the busy checks react only to what the
            // test adds.
            SqlHelper.Execute("INSERT INTO SurveyAnswers (SurveyID, SubjectID, userid, Answers) SELECT ID, 0, @u, '' FROM Survey WHERE State=1 AND Maturity > NOW()", SqlHelper.P("@u", user));
            return user;
        }

        private static int Label(string html, string id)
        {
            // Reads the digits inside the span with that id. If the span is missing the captured
            // value is empty, and int.Parse throws.
            return int.Parse(Regex.Match(html, "<span id=\"" + id + "\">([0-9]+)</span>").Groups[1].Value);
        }

        /// <summary>The points of resourceMIntro's file-type pie: one per file type.</summary>
        private static int FileTypes(string html)
        {
            // The non-greedy, single-line match stops at the first closing div after the chart's
            // opening div.
            string chart = Regex.Match(html, "<div id=\"ChartFileType\">(.*?)</div>", RegexOptions.Singleline).Groups[1].Value;
            // Each data point is written as a row starting with a td, so the row count is the
            // number of points.
            return Regex.Matches(chart, "<tr><td>").Count;
        }

        private static int RemindCount(Site site)
        {
            // remindAjax.aspx answers with a bare number, which is trimmed of whitespace before
            // parsing.
            return int.Parse(site.GetText("remindAjax.aspx").Trim());
        }

        private static void AddMessage(string recId, int comefrom, string title, string url2)
        {
            // The message is unread (ReadState 0). Comefrom selects the kind of reminder, and URL2
            // carries its data: a question id for kind 3 and an exam time for kind 4 in the tests
            // below.
            SqlHelper.Execute("INSERT INTO SMessage (SenderID, RecID, Comefrom, Title, Contents, URL2, ReadState, SMSState) VALUES ('sys', @r, @c, @t, '请尽快学习', @u, 0, '0')",
                SqlHelper.P("@r", recId), SqlHelper.P("@c", comefrom), SqlHelper.P("@t", title), SqlHelper.P("@u", url2));
        }

        [Fact]
        public void AnUnreadLicenceUrgeRaisesTheReminderCountShowsOnThePanelAndMakesItBusy()
        {
            string user = NewIdleUserId();
            // Grants the three approval rights alongside the learner identity.
            Site site = Site.SignedInAs(user, "u" + user, "学员" + user, "ApprovalCourseSEE", "ApprovalLicenseSEE", "ApprovalPlanSEE");
            int before = RemindCount(site);
            // Checks that the panel is idle before the message, so the later redirect is caused by
            // it.
            Assert.Equal(HttpStatusCode.OK, site.Get("remind.aspx?ajax=1").StatusCode);

            string licence = "执照" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Kind 1 is the kind this test treats as a licence urge.
            AddMessage(user, 1, licence, null);

            Assert.Equal(before + 1, RemindCount(site));
            HttpResponseMessage busy = site.Get("remind.aspx?ajax=1");
            // A busy panel answers with 302 Found instead of 200.
            Assert.Equal(HttpStatusCode.Found, busy.StatusCode);
            Assert.EndsWith("/busy.aspx", busy.Headers.Location.ToString());
            // The panel shows the title followed by the message body.
            Assert.Contains(licence + "：请尽快学习", site.GetText("remind.aspx"));
        }

        [Fact]
        public void APendingCourseApplicationCountsForItsApproverOnly()
        {
            string user = NewUserId();
            // The same user id is signed in twice, once without and once with the course-approval
            // right, so the only difference between them is that right.
            Site learner = Site.SignedInAs(user, "u" + user, "学员" + user), approver = Site.SignedInAs(user, "u" + user, "学员" + user, "ApprovalCourseSEE");
            int learnerBefore = RemindCount(learner), approverBefore = RemindCount(approver);
            int course = SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State, IsCanApply) VALUES (0, @n, 1, 1)", SqlHelper.P("@n", "课程" + user));
            // AuditID 0 leaves the application pending.
            SqlHelper.Execute("INSERT INTO ApplyCourse (ApplierID, ApplyCourseID, ApplyTime, AuditID) VALUES ('1', @c, NOW(), 0)", SqlHelper.P("@c", course));
            // The learner's count is unchanged and only the approver's count rises.
            Assert.Equal(learnerBefore, RemindCount(learner));
            Assert.Equal(approverBefore + 1, RemindCount(approver));
        }

        [Fact]
        public void AScheduleEntryDueTomorrowMakesThePanelBusy()
        {
            string user = NewIdleUserId();
            Site site = Site.SignedInAs(user, "u" + user, "学员" + user);
            Assert.Equal(HttpStatusCode.OK, site.Get("remind.aspx?ajax=1").StatusCode);
            // The entry starts and ends at 09:00 tomorrow.
            SqlHelper.Execute("INSERT INTO DailyArrange (UserID, Type, Title, StartTime, EndTime) VALUES (@u, 2, '会议', @s, @s)",
                SqlHelper.P("@u", user), SqlHelper.P("@s", DateTime.Today.AddDays(1).AddHours(9)));
            HttpResponseMessage busy = site.Get("remind.aspx?ajax=1");
            Assert.Equal(HttpStatusCode.Found, busy.StatusCode);
            Assert.EndsWith("/busy.aspx", busy.Headers.Location.ToString());
        }

        [Fact]
        public void AnExamNoticeCountsForItsRecipientsFromTenDaysBeforeTheExam()
        {
            string user = NewUserId();
            Site site = Site.SignedInAs(user, "u" + user, "学员" + user);
            int before = RemindCount(site);
            string soon = "考试" + Guid.NewGuid().ToString("N").Substring(0, 8), later = "考试" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // RecID is a comma-separated list containing the user, and the exam is 10 days ahead,
            // so this notice counts.
            AddMessage("1," + user, 4, soon, DateTime.Now.AddDays(10).ToString("yyyy-MM-dd HH:mm"));
            // Eleven days ahead is outside the window, so this notice neither counts nor shows.
            AddMessage(user, 4, later, DateTime.Now.AddDays(11).ToString("yyyy-MM-dd HH:mm"));
            // Addressed only to recipient 1, so it must not reach this user.
            AddMessage("1", 4, "考试" + Guid.NewGuid().ToString("N").Substring(0, 8), DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm"));

            // Of the three notices only the first adds to the count.
            Assert.Equal(before + 1, RemindCount(site));
            string panel = site.GetText("remind.aspx");
            Assert.Contains(soon + "，考试时间：", panel);
            Assert.DoesNotContain(later, panel);
        }

        [Fact]
        public void ANewAnswerNoticeOpensTheQuestionAndIsThenRead()
        {
            string user = NewUserId();
            Site site = Site.SignedInAs(user, "u" + user, "学员" + user);
            string title = "问题" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // For an answer notice URL2 holds the question id, 77 here.
            AddMessage(user, 3, title, "77");
            int before = RemindCount(site);

            string page = site.GetText("remind.aspx?id=1");
            // Finds the postback target of the link whose text starts with the title. The
            // apostrophes are HTML-encoded in the page, so the pattern matches the encoded form.
            string target = Regex.Match(page, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">" + title).Groups[1].Value;
            // Posts back with that target and no extra fields, as clicking the link would.
            HttpResponseMessage r = site.PostBack("remind.aspx?id=1", page, new Dictionary<string, string>(), target);
            Assert.Equal(HttpStatusCode.Found, r.StatusCode);
            // Inside the frames (?id=1) the link redirects straight to question 77 with source=ql.
            Assert.EndsWith("/Knowledge/QuestionInfo.aspx?id=77&source=ql", r.Headers.Location.ToString());
            // Opening the notice marks it read, so the count drops by one and it leaves the list.
            Assert.Equal(before - 1, RemindCount(site));
            Assert.DoesNotContain(title, site.GetText("remind.aspx?id=1"));

            // Opened without ?id (a pop-up outside the frames) the notice goes through index.aspx.
            title = "问题" + Guid.NewGuid().ToString("N").Substring(0, 8);
            AddMessage(user, 3, title, "78");
            page = site.GetText("remind.aspx");
            target = Regex.Match(page, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">" + title).Groups[1].Value;
            r = site.PostBack("remind.aspx", page, new Dictionary<string, string>(), target);
            // Without ?id the redirect goes to index.aspx and passes the kind (comid=3) and
            // question id 78.
            Assert.EndsWith("/index.aspx?comid=3&id=78", r.Headers.Location.ToString());
        }

        [Fact]
        public void AdminHomePagesCountAPendingCourseApplicationAndANewCourse()
        {
            Site site = Site.SignedIn();
            // Reads all three pages before any insert, so each later figure is compared with its
            // own baseline.
            string home = site.GetText("adminframe_new.aspx"), old = site.GetText("adminframe.aspx"), resources = site.GetText("resourceMIntro.aspx");

            // The random suffix serves both as a new file type and as part of the course name.
            string fileType = "t" + Guid.NewGuid().ToString("N").Substring(0, 6);
            int course = SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State, IsCanApply) VALUES (0, @n, 1, 1)", SqlHelper.P("@n", "课程" + fileType));
            // A pending application for the new course, which raises the pending count on both
            // admin pages.
            SqlHelper.Execute("INSERT INTO ApplyCourse (ApplierID, ApplyCourseID, ApplyTime, AuditID) VALUES ('1', @c, NOW(), 0)", SqlHelper.P("@c", course));
            // An attachment with a file type not seen before, so the file-type pie gains one
            // point.
            SqlHelper.Execute("INSERT INTO CourseAdjunct (CourseID, FileType, FileName, FilePath) VALUES (@c, @t, 'a', 'a')", SqlHelper.P("@c", course), SqlHelper.P("@t", fileType));

            string home2 = site.GetText("adminframe_new.aspx");
            Assert.Equal(Label(home, "lblApplyCouse") + 1, Label(home2, "lblApplyCouse"));
            Assert.Equal(Label(home, "lblAllCourse") + 1, Label(home2, "lblAllCourse"));
            Assert.Equal(Label(home, "lblAddCourse") + 1, Label(home2, "lblAddCourse"));
            // The older admin frame shows the same pending application in its lblFive label.
            Assert.Equal(Label(old, "lblFive") + 1, Label(site.GetText("adminframe.aspx"), "lblFive"));
            string resources2 = site.GetText("resourceMIntro.aspx");
            Assert.Equal(Label(resources, "lblAllCourse") + 1, Label(resources2, "lblAllCourse"));
            Assert.Equal(FileTypes(resources) + 1, FileTypes(resources2));
        }

        [Fact]
        public void TheResourcePageChartsTheEightBestRatedCourses()
        {
            // nine newly rated courses above every other, the last of them best: the chart has colours for eight
            int top = Convert.ToInt32(SqlHelper.Scalar("SELECT IFNULL(MAX(t), 0) + 1 FROM (SELECT SUM(Degree) AS t FROM SatisfactionDegree WHERE ObjectType=1 GROUP BY ObjectID) x"));
            string prefix = "评" + Guid.NewGuid().ToString("N").Substring(0, 6);
            for (int i = 0; i < 9; i++)
            {
                int course = SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State) VALUES (0, @n, 1)", SqlHelper.P("@n", prefix + i));
                // Each course gets one rating, so its total is exactly top + i and the nine rank
                // above every existing course.
                SqlHelper.Execute("INSERT INTO SatisfactionDegree (ObjectID, ObjectType, Degree, UserID) VALUES (@c, 1, @d, '1')", SqlHelper.P("@c", course), SqlHelper.P("@d", top + i));
            }
            string page = Site.SignedIn().GetText("resourceMIntro.aspx");
            // The course with i = 8 is the best rated and is listed with its score.
            Assert.Contains(prefix + "8 " + (top + 8) + "分", page);
            // The course with i = 1 is the eighth best, the last one the chart has a colour for.
            Assert.Contains(prefix + "1 " + (top + 1) + "分", page);
        }

        [Fact]
        public void ExamIntroCountsStandAloneExamsByHowTheirPapersAreMade()
        {
            Site site = Site.SignedIn();
            string page = site.GetText("ExamMIntro.aspx");
            // Reads the count shown in the cell for unified papers before the insert.
            int unified = int.Parse(Regex.Match(page, "<td>统一 ([0-9]+)</td>").Groups[1].Value);

            // SetType 2 is the kind this test expects in that cell; the exam both starts and ends
            // now.
            SqlHelper.Execute("INSERT INTO AloneExamSet (ExamName, StartTime, EndTime, SetType, state) VALUES (@n, NOW(), NOW(), 2, 0)",
                SqlHelper.P("@n", "单独" + Guid.NewGuid().ToString("N").Substring(0, 8)));

            string page2 = site.GetText("ExamMIntro.aspx");
            Assert.Equal(Label(page, "lblAloneExam") + 1, Label(page2, "lblAloneExam"));
            // The total label and the unified cell both rise by one.
            Assert.Contains("<td>统一 " + (unified + 1) + "</td>", page2);
        }

        /// <summary>One more than the largest per-user total of column in table, so a new user's row goes to the top.</summary>
        private static int AboveTop(string table, string column)
        {
            // column is placed into the SQL as an expression, so it may also be a condition, as
            // the board test uses. IFNULL makes an empty table give 1, and totals of 5 and 12 give
            // 13.
            return Convert.ToInt32(SqlHelper.Scalar("SELECT IFNULL(MAX(t), 0) + 1 FROM (SELECT SUM(" + column + ") AS t FROM " + table + " GROUP BY UserID) x"));
        }

        private static string ManframeNew(Site site, string button = null)
        {
            string page = site.GetText("manframe_new.aspx");
            // With no button the page is returned as first served.
            if (button == null) return page;
            // Posting the button's name with any value, x here, triggers its click handler.
            HttpResponseMessage r = site.PostBack("manframe_new.aspx", page, new Dictionary<string, string> { { button, "x" } });
            // Checks for 200 before the body is read, so a failed postback fails the test here.
            Site.Assert200(r, "manframe_new.aspx");
            return r.Content.ReadAsStringAsync().Result;
        }

        [Fact]
        public void LearnersHomeRanksTheirLearningTimeRecommendsTheirCourseAndListsItsExamUntilPassed()
        {
            // a user of the authority stand-in: the learning-time reports name every user they rank
            string login = "学" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Site.Authority().AddUser(new SMART_Authority.Model.User { LoginName = login, UserCName = login, Sex = "M" }, "1|1");
            // Reads the id the authority service assigned, which the site uses as the user id.
            string user = Site.Authority().GetUserByCon("", "", login)[0].ID;
            Site site = Site.SignedInAs(user, "u" + user, "学员" + user);
            string name = "课程" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int course = SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State, Minutes) VALUES (0, @n, 1, 45)", SqlHelper.P("@n", name));
            // AuditID 1 with an AuditTime makes the application approved, so the course counts as
            // the user's own.
            SqlHelper.Execute("INSERT INTO ApplyCourse (ApplierID, ApplyCourseID, ApplyTime, AuditID, AuditTime) VALUES (@u, @c, NOW(), 1, NOW())", SqlHelper.P("@u", user), SqlHelper.P("@c", course));
            // The new ExemOptionsSetting id serves as the course exam's id for the mark inserted
            // later.
            int exam = SqlHelper.Insert("INSERT INTO ExemOptionsSetting (CourseID) VALUES (@c)", SqlHelper.P("@c", course));
            // The minutes exceed every user's current total, so this user ranks first in learning
            // time.
            int minutes = AboveTop("LearnTime", "TotalTime");
            SqlHelper.Execute("INSERT INTO LearnTime (UserID, Module, ModuleID, CourseID, TotalTime) VALUES (@u, 1, @c, @c, @t)", SqlHelper.P("@u", user), SqlHelper.P("@c", course), SqlHelper.P("@t", minutes));

            string home = ManframeNew(site);
            Assert.Contains("<td>" + name + "</td><td>自选</td><td>45</td>", home);
            // The name cell may be empty or hold the login; the minutes must be this user's.
            Assert.Matches("学习时间\\(分钟\\)</th>\\s*</tr><tr>\\s*<td>(" + login + ")?</td><td>" + minutes + "</td>", home);
            // The exam view lists the course exam as not yet taken.
            Assert.Contains("<td>" + name + "</td><td>课程考试</td><td>未考试</td>", ManframeNew(site, "btnExam"));

            // A passing mark of type 1 for that exam removes it from the list.
            SqlHelper.Execute("INSERT INTO UserExamMark (UserID, ExamID, Type, ExamMark, ExamTime, IsPass) VALUES (@u, @e, 1, 90, NOW(), 1)", SqlHelper.P("@u", user), SqlHelper.P("@e", exam));
            Assert.DoesNotContain(name + "</td><td>课程考试", ManframeNew(site, "btnExam"));
        }

        [Fact]
        public void TheTopLearnersBoardNamesWhoHasMostPointsAbilitiesAndLearningTime()
        {
            string login = "榜" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Site.Authority().AddUser(new SMART_Authority.Model.User { LoginName = login, UserCName = login, Sex = "M" }, "1|1");
            string user = Site.Authority().GetUserByCon("", "", login)[0].ID;
            // One points row above every user's total puts this user first on points.
            SqlHelper.Execute("INSERT INTO Points (UserID, Point) VALUES (@u, @p)", SqlHelper.P("@u", user), SqlHelper.P("@p", AboveTop("Points", "Point")));
            SqlHelper.Execute("INSERT INTO LearnTime (UserID, Module, ModuleID, CourseID, TotalTime) VALUES (@u, 1, 0, 0, @t)", SqlHelper.P("@u", user), SqlHelper.P("@t", AboveTop("LearnTime", "TotalTime")));
            // the SUM of a condition counts the rows that meet it
            for (int i = AboveTop("AbilityAchieve", "State=1 AND Deleted=0"); i > 0; i--)
            {
                // Each pass adds one achieved row, and the loop runs AboveTop times, so this
                // user's count passes everyone's.
                SqlHelper.Execute("INSERT INTO AbilityAchieve (UserID, AbilityID, State) VALUES (@u, 0, 1)", SqlHelper.P("@u", user));
            }

            string board = Site.SignedIn().GetText("manframe.aspx");
            // The same login appears in all three labels, once for each ranking.
            Assert.Contains("<span id=\"lblUserOne\">" + login + "</span>", board);
            Assert.Contains("<span id=\"lblUserTwo\">" + login + "</span>", board);
            Assert.Contains("<span id=\"lblUserThree\">" + login + "</span>", board);

            // a learner the authority server does not know leaves the learning-time name at its default
            SqlHelper.Execute("INSERT INTO LearnTime (UserID, Module, ModuleID, CourseID, TotalTime) VALUES (@u, 1, 0, 0, @t)", SqlHelper.P("@u", int.Parse(user) + 100000), SqlHelper.P("@t", AboveTop("LearnTime", "TotalTime")));
            // The unknown user now tops learning time, so the third label shows its default text.
            Assert.Contains("<span id=\"lblUserThree\">暂无</span>", Site.SignedIn().GetText("manframe.aspx"));
        }

        [Fact]
        public void TheScheduleBoxShowsTomorrowsEventsButNotTodays()
        {
            string user = NewUserId();
            string tomorrow = "明天" + Guid.NewGuid().ToString("N").Substring(0, 8), today = "今天" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // An event at 09:00 tomorrow, which should be listed.
            SqlHelper.Execute("INSERT INTO DailyArrange (UserID, Type, Title, StartTime, EndTime) VALUES (@u, 2, @t, @s, @s)",
                SqlHelper.P("@u", user), SqlHelper.P("@t", tomorrow), SqlHelper.P("@s", DateTime.Today.AddDays(1).AddHours(9)));
            // An event starting today and running into tomorrow, which must not be listed although
            // it ends tomorrow.
            SqlHelper.Execute("INSERT INTO DailyArrange (UserID, Type, Title, StartTime, EndTime) VALUES (@u, 2, @t, @s, @e)",
                SqlHelper.P("@u", user), SqlHelper.P("@t", today), SqlHelper.P("@s", DateTime.Today), SqlHelper.P("@e", DateTime.Today.AddDays(1).AddHours(9)));

            // Signs in as the same user id the events were inserted for.
            string home = ManframeNew(Site.SignedInAs(user, "u" + user, "学员" + user));
            Assert.Contains(">" + tomorrow + "</a>", home);
            Assert.DoesNotContain(today, home);
        }

        [Fact]
        public void ErrLogListsTheLogFilesOfTheLastYear()
        {
            // Walks up from the test's output folder to the web project's ErrLog folder.
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../web/ErrLog");
            string recent = Guid.NewGuid().ToString("N") + ".log", old = Guid.NewGuid().ToString("N") + ".log";
            File.WriteAllText(Path.Combine(folder, recent), "错误");
            File.WriteAllText(Path.Combine(folder, old), "错误");
            // Backdates the old file to a year and two days ago, outside the listing window.
            File.SetLastWriteTime(Path.Combine(folder, old), DateTime.Now.AddYears(-1).AddDays(-2));
            try
            {
                string page = Site.SignedIn().GetText("ErrLog.aspx");
                // The recent file is linked relative to the ErrLog folder.
                Assert.Contains("href=\"ErrLog/" + recent + "\"", page);
                Assert.DoesNotContain(old, page);
            }
            finally
            {
                // Both files are deleted whether or not the assertions pass.
                File.Delete(Path.Combine(folder, recent));
                File.Delete(Path.Combine(folder, old));
            }
        }
    }
}
