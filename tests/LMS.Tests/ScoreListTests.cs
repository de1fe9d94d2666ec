/*
 * Exercises the administrator's and the learner's score-list pages end to end through the running
 * site. Each test builds its own rows straight into the database, mostly under fresh names from
 * ExamData.NewName, so that a name picks out one grid row. Where an exam page is shown, the
 * learner sits the exam through real postbacks; otherwise a finished sitting is inserted into
 * UserExamMark. The test then searches each list and compares the cells of the matching row, read
 * back by Row. Site, ExamData and SqlHelper carry the HTTP session, form postbacks and SQL access.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using LMS.DAL;
using SMART_Authority.Model;
using Xunit;

namespace LMS.Tests
{
    /// <summary>Score lists: the administrator's (MarkInToLFRM hub: AllSelectCourseLFRM, AllAloneExamMarkLFRM, AllUserPlanExamMarkLFRM with its
    /// spreadsheet export, UserSelectAbleMark) and the learner's (UserMarkInToLFRM hub: UserSelectCourse, UserAloneExamMarkLFRM,
    /// UserPlanCourseExam, AllUserAbleMarkLFRM).</summary>
    public class ScoreListTests
    {
        /// <summary>
        /// Runs once before any test in the class, so every Site and SqlHelper call below uses the
        /// site's configuration.
        /// </summary>
        static ScoreListTests() { Site.UseSiteConfig(); }

        /// <summary>A new authority user; returns {id, login}.</summary>
        private static string[] NewUser()
        {
            // NewName gives a fresh login, so the lookup by login two lines down finds exactly
            // this user and [0] is its row.
            string login = ExamData.NewName("学员");
            Site.Authority().AddUser(new User { LoginName = login, UserCName = login, Sex = "M" }, "1|1");
            return new[] { Site.Authority().GetUserByCon("", "", login)[0].ID, login };
        }

        /// <summary>
        /// Signs in as the given user, passing the login as both the second and the third argument.
        /// </summary>
        private static Site As(string[] user)
        {
            return Site.SignedInAs(user[0], user[1], user[1]);
        }

        /// <summary>A new course with one easy single-choice question (answer B); returns its id.</summary>
        private static int Course(string name)
        {
            // State 1 and IsCanApply 1 keep the course in use and open to applications; Insert
            // returns the new row's id, which the question and its options hang on.
            int course = SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State, IsCanApply) VALUES (0, @n, 1, 1)", SqlHelper.P("@n", name));
            // Type 1, answer B and Difficulty 1 make a single-choice easy question, which is what
            // the exam settings below (RadioButtons 1, RadioEasy 1) draw: one question, so the
            // score is all or nothing.
            int q = SqlHelper.Insert("INSERT INTO ExamQuestion (CourseID, Type, Question, Answer, Difficulty, State, CreateTime) VALUES (@c, 1, @q, 'B', 1, 1, NOW())",
                SqlHelper.P("@c", course), SqlHelper.P("@q", ExamData.NewName("题")));
            // The options are inserted in this order so that the second one is the B the answer
            // names; posting rbtnB scores 100 and rbtnA scores 0 in the tests below.
            foreach (string o in new[] { "甲", "乙", "丙", "丁" })
            {
                // OptionType 1 matches the question's single-choice type.
                SqlHelper.Execute("INSERT INTO ExamOptions (ThemaID, Content, OptionType) VALUES (@t, @o, 1)", SqlHelper.P("@t", q), SqlHelper.P("@o", o));
            }
            return course;
        }

        /// <summary>Opens the exam from its list, starts it and hands in the answer; returns the result page.</summary>
        private static string Sit(Site site, string list, string url, string answer)
        {
            // The exam is reached the way a learner reaches it, with the list page as the Referer.
            site.Referer = list;
            // The start postback must come first: it returns the page whose form state the hand-in
            // postback posts back, so the hand-in cannot be sent on the first page.
            string page = ExamData.Text(site.PostBack(url, site.GetText(url), new Dictionary<string, string> { { "btnStart", "开始考试" } }));
            return ExamData.Text(site.PostBack(url, page, new Dictionary<string, string> { { "opt", answer }, { "btnEnd", "交卷" } }));
        }

        /// <summary>
        /// target is the postback event target: a dropdown name for auto-postback lists, or a grid
        /// row's link id from ExamData.RowLink; empty means a plain button submit.
        /// </summary>
        private static string Post(Site site, string url, string page, Dictionary<string, string> fields, string target = "")
        {
            return ExamData.Text(site.PostBack(url, page, fields, target));
        }

        /// <summary>The cells' text of the grid row holding text ("" when there is none).</summary>
        private static string Row(string page, string text)
        {
            // The tempered (?!</tr>) parts keep the match inside one row, so only the first row
            // containing the text is read; with no such row m.Value is "" and the loop below finds
            // no cells.
            Match m = Regex.Match(page, "<tr[^>]*>((?!</tr>).)*" + Regex.Escape(text) + "((?!</tr>).)*</tr>", RegexOptions.Singleline);
            string row = "";
            foreach (Match cell in Regex.Matches(m.Value, "<td[^>]*>(.*?)</td>", RegexOptions.Singleline))
            {
                // Inner tags are stripped, entities decoded and spaces trimmed, each cell prefixed
                // by "|": a row <tr><td>A</td><td><b>80</b></td></tr> gives "|A|80".
                row += "|" + WebUtility.HtmlDecode(Regex.Replace(cell.Groups[1].Value, "<[^>]+>", "")).Trim();
            }
            return row;
        }

        /// <summary>
        /// Checks that each hub page links to each of its four score lists and that each list opens
        /// with its pager.
        /// </summary>
        [Fact]
        public void HubsLinkToTheScoreLists()
        {
            // Site.SignedIn appears to give the administrator's session; the learner lists are
            // opened by the same session here.
            Site site = Site.SignedIn();
            // the ability score lists open on the first licence: there is one
            SqlHelper.Execute("INSERT INTO License (Name, State) VALUES (@n, 1)", SqlHelper.P("@n", ExamData.NewName("执照")));
            // Keys are the hub pages, values the relative links each must carry; a link is opened
            // under Exam/ since the hubs live there.
            foreach (KeyValuePair<string, string[]> hub in new Dictionary<string, string[]>
            {
                { "Exam/MarkInToLFRM.aspx", new[] { "AllSelectCourseLFRM.aspx?id=3", "AllAloneExamMarkLFRM.aspx?numfos=1", "AllUserPlanExamMarkLFRM.aspx", "UserSelectAbleMark.aspx" } },
                { "Exam/UserMarkInToLFRM.aspx", new[] { "UserSelectCourse.aspx", "UserAloneExamMarkLFRM.aspx", "UserPlanCourseExam.aspx", "AllUserAbleMarkLFRM.aspx" } }
            })
            {
                string page = site.GetText(hub.Key);
                foreach (string link in hub.Value)
                {
                    Assert.Contains("href=\"" + link + "\"", page);
                    // The pager id is used as the sign that the list page rendered its grid rather
                    // than an error.
                    Assert.Contains("id=\"myAspNetPager\"", site.GetText("Exam/" + link));
                }
            }
        }

        /// <summary>
        /// A course exam sat through the site must show as scored and passed on the learner's list
        /// and on the administrator's, and be hidden by the administrator's pass filter.
        /// </summary>
        [Fact]
        public void CourseExamScoreIsListedForTheLearnerAndTheAdministrator()
        {
            string[] user = NewUser();
            string name = ExamData.NewName("课程");
            int course = Course(name);
            // AuditID and AuditTime are set, so the application is already audited when the
            // learner looks for the course.
            SqlHelper.Execute("INSERT INTO ApplyCourse (ApplierID, ApplyCourseID, ApplyTime, AuditID, AuditTime) VALUES (@u, @c, NOW(), 1, NOW())", SqlHelper.P("@u", user[0]), SqlHelper.P("@c", course));
            // One single-choice easy question, pass mark 60, retries allowed; the returned id is
            // the ExamID the exam page and the detail link carry.
            int exam = SqlHelper.Insert("INSERT INTO ExemOptionsSetting (CourseID, ExamTime, ExamDate, PassMark, IsCanRetry, ReExam, SetType, SetMarkType, RadioButtons, RadioEasy)"
                + " VALUES (@c, '30', 0, 60, 1, 0, 1, 1, 1, 1)", SqlHelper.P("@c", course));
            Site learner = As(user);
            Sit(learner, "Exam/AddExamLFRM.aspx", "Exam/OnLineExam.aspx?ExamID=" + exam + "&CourseID=" + course, "rbtnB");

            string url = "Exam/UserSelectCourse.aspx";
            // kind rbtnNotMust selects the group of courses the learner applied for, which is
            // where this course falls.
            string page = Post(learner, url, learner.GetText(url), new Dictionary<string, string> { { "kind", "rbtnNotMust" }, { "ddlCourseName", course.ToString() }, { "btnSearch", "查询" } });
            // StartsWith leaves the row's later cells unchecked; answering B gives the full 100
            // and the pass status.
            Assert.StartsWith("|" + name + "|100|已通过|", Row(page, name));

            Site admin = Site.SignedIn();
            url = "Exam/AllSelectCourseLFRM.aspx?id=3";
            string list = admin.GetText(url);
            page = Post(admin, url, list, new Dictionary<string, string> { { "ddlCourse", course.ToString() }, { "btnSearch", "查询" } });
            // The administrator's grid adds the login before the course name.
            Assert.StartsWith("|" + user[1] + "|" + name + "|100|已通过|", Row(page, name));
            Assert.Contains("共 <font color=red>1</font> 条记录", page);
            // Clicking the row's check link answers with a script opening the sitting's detail
            // window; examtype=4 is what course exams carry here, against 3 for the alone exam
            // below.
            Assert.Contains("showWindow('LockOldExamLFRM.aspx?userid=" + user[0] + "&examid=" + exam + "&examtype=4');",
                Post(admin, url, page, new Dictionary<string, string> { { "ddlCourse", course.ToString() } }, ExamData.RowLink(page, "gvAchievement", name, "lbtnCheck")));
            // The search is posted from the fresh list page, not the filtered one; ddlPass 2 then
            // filters out the passed row, leaving no row to read.
            page = Post(admin, url, list, new Dictionary<string, string> { { "ddlCourse", course.ToString() }, { "ddlPass", "2" }, { "btnSearch", "查询" } });
            Assert.Equal("", Row(page, name));
        }

        /// <summary>
        /// An alone exam failed through the site must show on both lists, and the administrator's
        /// date filter must include today and exclude yesterday.
        /// </summary>
        [Fact]
        public void AloneExamScoreIsListedForTheLearnerAndTheAdministratorWithinTheDates()
        {
            string[] user = NewUser();
            string name = ExamData.NewName("单独考试");
            int course = Course(name);
            // The exam is open from one hour before to one hour after now, so it can be sat at
            // once; state 1 keeps it in use.
            int exam = SqlHelper.Insert("INSERT INTO AloneExamSet (ExamName, ExamTime, StartTime, EndTime, PassMark, IsCanRetry, ReExam, SetType, SetMarkType, RadioButtons, state)"
                + " VALUES (@n, 30, NOW() - INTERVAL 1 HOUR, NOW() + INTERVAL 1 HOUR, 60, 2, 0, 1, 1, 1, 1)", SqlHelper.P("@n", name));
            // The join row draws the course's single easy radio question into the exam.
            SqlHelper.Execute("INSERT INTO AloneExamSetJoinTable (ExamNameID, CourseID, RadioButtons, RadioEasy) VALUES (@e, @c, 1, 1)", SqlHelper.P("@e", exam), SqlHelper.P("@c", course));
            // Assigns the exam to the new user, whose joinable list it then appears on.
            SqlHelper.Execute("INSERT INTO AloneExamUsers (ExamID, UserID) VALUES (@e, @u)", SqlHelper.P("@e", exam), SqlHelper.P("@u", user[0]));
            Site learner = As(user);
            // Answering A on a question whose answer is B scores 0, so the row below shows a fail.
            Sit(learner, "Exam/JoinAloneExamLFRM.aspx", "Exam/OnLineExamAlone.aspx?ExamID=" + exam, "rbtnA");

            string url = "Exam/UserAloneExamMarkLFRM.aspx";
            string page = Post(learner, url, learner.GetText(url), new Dictionary<string, string> { { "txtCourseName", name }, { "btnSearch", "查询" } });
            Assert.StartsWith("|" + name + "|0|未通过|", Row(page, name));

            Site admin = Site.SignedIn();
            url = "Exam/AllAloneExamMarkLFRM.aspx?numfos=1";
            string list = admin.GetText(url);
            Dictionary<string, string> search = new Dictionary<string, string>
            {
                { "txtUserName", user[1] + "-" + user[1] + "-" + user[0] }, { "txtExamTimeStart", DateTime.Today.ToString("yyyy-MM-dd") },
                { "txtExamTimeEnd", DateTime.Today.ToString("yyyy-MM-dd") }, { "btnSearch", "查询" }
            };
            page = Post(admin, url, list, search);
            Assert.Contains("共 <font color=red>1</font> 条记录", page);
            Assert.StartsWith("|" + user[1] + "|" + name + "|0|未通过|", Row(page, name));
            Assert.Contains("showWindow('LockOldExamLFRM.aspx?userid=" + user[0] + "&examid=" + exam + "&examtype=3');",
                Post(admin, url, page, new Dictionary<string, string>(), ExamData.RowLink(page, "gvAchievement", name, "lbtnCheck")));
            // Moving both ends of the range to yesterday must drop the sitting from the results.
            search["txtExamTimeStart"] = search["txtExamTimeEnd"] = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
            Assert.Equal("", Row(Post(admin, url, list, search), name));
        }

        /// <summary>
        /// Plan exam marks are listed for the learner and the administrator, one row per exam of
        /// the plan whether sat or not, and the administrator's list exports to a spreadsheet file.
        /// </summary>
        [Fact]
        public void PlanExamScoresAreListedAndExported()
        {
            string[] user = NewUser();
            string name = ExamData.NewName("计划");
            int plan = SqlHelper.Insert("INSERT INTO Plan (TypeID, PlanName, BeginTime, EndTime, State) VALUES (0, @n, NOW(), NOW() + INTERVAL 30 DAY, 1)", SqlHelper.P("@n", name));
            // Condition type 4 with the user's id as value puts the user in the plan's audience,
            // so the plan shows in the user's plan dropdown.
            SqlHelper.Execute("INSERT INTO QueryCondition (Type, ComeFromCon, ConditionType, ConditionValue) VALUES (1, @p, '4', @u)", SqlHelper.P("@p", plan), SqlHelper.P("@u", user[0]));
            int taken = SqlHelper.Insert("INSERT INTO PlanExamSet (ExamName, PassMark, State) VALUES (@n, 60, 1)", SqlHelper.P("@n", name + "甲"));
            int untaken = SqlHelper.Insert("INSERT INTO PlanExamSet (ExamName, PassMark, State) VALUES (@n, 60, 1)", SqlHelper.P("@n", name + "乙"));
            // Both plan exams are added to the plan as activities of type 2; only the first gets a
            // mark row below.
            SqlHelper.Execute("INSERT INTO Activity (PlanID, Name, Type, ActivityID) VALUES (@p, '考试甲', 2, @a), (@p, '考试乙', 2, @b)",
                SqlHelper.P("@p", plan), SqlHelper.P("@a", taken), SqlHelper.P("@b", untaken));
            // The plan-exam page is not in this part of the program: the sitting is saved as it would save it.
            SqlHelper.Execute("INSERT INTO UserExamMark (UserID, ExamID, Type, ExamMark, ExamTime, IsPass, IsCurrentFinish) VALUES (@u, @e, 2, 80, '2026-01-02 03:04:05', 1, 1)",
                SqlHelper.P("@u", user[0]), SqlHelper.P("@e", taken));

            Site learner = As(user);
            string url = "Exam/UserPlanCourseExam.aspx";
            string page = Post(learner, url, learner.GetText(url), new Dictionary<string, string> { { "ddlAble", plan.ToString() }, { "btnSearch", "查询" } });
            // The taken exam shows its mark of 80 with the pass status; 80 is above the pass mark
            // of 60.
            Assert.StartsWith("|" + name + "|" + name + "甲|80|已通过|", Row(page, name + "甲"));
            // The untaken exam has no UserExamMark row, so the mark and status cells carry the
            // not-taken placeholder.
            Assert.StartsWith("|" + name + "|" + name + "乙|未考试|未考试|", Row(page, name + "乙"));

            Site admin = Site.SignedIn();
            url = "Exam/AllUserPlanExamMarkLFRM.aspx";
            // No search button here: posting with ddlAble as event target triggers the dropdown's
            // auto-postback, which fills the grid.
            page = Post(admin, url, admin.GetText(url), new Dictionary<string, string> { { "ddlAble", plan.ToString() } }, "ddlAble");
            // The stored exam time comes back in the page's date format, without leading zeros in
            // month, day or hour.
            Assert.Equal("|" + name + "|" + name + "甲|" + user[1] + "|2026/1/2 3:04:05|80|通过", Row(page, name + "甲"));
            // Without a sitting the time cell shows the not-taken placeholder and the mark cell
            // its own placeholder, and the row counts as failed.
            Assert.Equal("|" + name + "|" + name + "乙|" + user[1] + "|未考试|无|未通过", Row(page, name + "乙"));

            // The export answers with a redirect to the written file rather than the file itself,
            // so the status is 302 Found.
            HttpResponseMessage r = admin.PostBack(url, page, new Dictionary<string, string> { { "ddlAble", plan.ToString() }, { "btnExcel", "导出Excel" } });
            Assert.Equal(HttpStatusCode.Found, r.StatusCode);
            // Location may be relative, so it is resolved against the list page's address before
            // its path is taken.
            string file = new Uri(new Uri(Site.Url + url), r.Headers.Location).AbsolutePath;
            // The file name carries fourteen digits before .xls and lies in TempDownFile.
            Assert.Matches("^/TempDownFile/ExcelFile[0-9]{14}\\.xls$", file);
            string xml = admin.GetText(file);
            // The file is SpreadsheetML: row 1 holds the headers, and each data cell carries its
            // column number in ss:Index.
            Assert.Contains("<Row ss:Index=\"1\"><Cell ss:Index=\"1\"><Data ss:Type=\"String\">计划名称</Data></Cell>", xml);
            Assert.Contains("<Data ss:Type=\"String\">" + name + "甲</Data></Cell><Cell ss:Index=\"3\"><Data ss:Type=\"String\">" + user[1]
                + "</Data></Cell><Cell ss:Index=\"4\"><Data ss:Type=\"String\">2026/1/2 3:04:05</Data></Cell><Cell ss:Index=\"5\"><Data ss:Type=\"String\">80</Data></Cell>"
                + "<Cell ss:Index=\"6\"><Data ss:Type=\"String\">通过</Data></Cell></Row>", xml);
            Assert.Contains(name + "乙</Data></Cell><Cell ss:Index=\"3\"><Data ss:Type=\"String\">" + user[1] + "</Data></Cell><Cell ss:Index=\"4\"><Data ss:Type=\"String\">未考试</Data>", xml);
        }

        /// <summary>
        /// An ability exam's failed mark must be listed under its licence for the learner and for
        /// the administrator, each in its own column order.
        /// </summary>
        [Fact]
        public void AbilityExamScoreIsListedByLicence()
        {
            string[] user = NewUser();
            string name = ExamData.NewName("能力");
            // Licence, ability, course and exam are chained through LicenseAbility and
            // AbilityCourse; the lists reach the exam through this chain from the chosen licence.
            int licence = SqlHelper.Insert("INSERT INTO License (Name, State) VALUES (@n, 1)", SqlHelper.P("@n", name));
            int ability = SqlHelper.Insert("INSERT INTO Ability (Name, States) VALUES (@n, 1)", SqlHelper.P("@n", name));
            SqlHelper.Execute("INSERT INTO LicenseAbility (LicenseID, AbilityID) VALUES (@l, @a)", SqlHelper.P("@l", licence), SqlHelper.P("@a", ability));
            int course = SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State) VALUES (0, @n, 1)", SqlHelper.P("@n", name + "课"));
            SqlHelper.Execute("INSERT INTO AbilityCourse (AbilityID, CourseID) VALUES (@a, @c)", SqlHelper.P("@a", ability), SqlHelper.P("@c", course));
            int exam = SqlHelper.Insert("INSERT INTO AbilitiesExamSet (CourseID, ExamName, PassMark) VALUES (@c, @n, 60)", SqlHelper.P("@c", course), SqlHelper.P("@n", name + "考"));
            // The ability-exam page is not in this part of the program: the sitting is saved as it would save it.
            SqlHelper.Execute("INSERT INTO UserExamMark (UserID, ExamID, Type, ExamMark, ExamTime, IsPass, IsCurrentFinish) VALUES (@u, @e, 3, 45, '2026-01-02 03:04:05', 2, 1)",
                SqlHelper.P("@u", user[0]), SqlHelper.P("@e", exam));

            Site learner = As(user);
            string url = "Exam/AllUserAbleMarkLFRM.aspx";
            string page = Post(learner, url, learner.GetText(url), new Dictionary<string, string> { { "ddlAble", licence.ToString() }, { "btnSearch", "查询" } });
            // The learner's row runs licence, course, exam, mark, status, time.
            Assert.Equal("|" + name + "|" + name + "课|" + name + "考|45|未通过|2026/1/2 3:04:05", Row(page, name + "考"));

            Site admin = Site.SignedIn();
            url = "Exam/UserSelectAbleMark.aspx";
            page = Post(admin, url, admin.GetText(url), new Dictionary<string, string> { { "ddlAble", licence.ToString() } }, "ddlAble");
            // The administrator's row runs licence, login, exam, course, time, mark, status.
            Assert.Equal("|" + name + "|" + user[1] + "|" + name + "考|" + name + "课|2026/1/2 3:04:05|45|未通过", Row(page, name + "考"));
        }
    }
}
