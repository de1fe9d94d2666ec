/*
 * Tests the general statistics hub and the personal report pages it links to, reading them as HTML
 * through a signed-in Site. The first test creates a department with a user via Site.NewUnit,
 * finds that user by name and by department, and checks that each row button's postback returns a
 * script opening the matching personal page for that department and user. The second test seeds
 * one user's course and stand-alone exams, training plans, points, knowledge item and achieved
 * ability with direct SQL. It then reads each personal page and checks the seeded values,
 * including which plan meets its study-time condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using LMS.DAL;
using SMART_Authority.Model;
using Xunit;

namespace LMS.Tests
{
    /// <summary>The general statistics hub (/Repoort/GeneralStatistics.aspx) and the per-person reports it opens.</summary>
    public class PersonalReportTests
    {
        /// <summary>
        /// Site.UseSiteConfig is called once, before any member of this class is used.
        /// </summary>
        static PersonalReportTests() { Site.UseSiteConfig(); }

        /// <summary>
        /// Every hub request and postback in this class goes to this page.
        /// </summary>
        private const string Hub = "Repoort/GeneralStatistics.aspx";

        private static string Unique(string prefix)
        {
            // Eight hex characters of a new GUID follow the prefix, which keeps names from
            // clashing with earlier runs' rows.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>The text of each data row of the grid (cells joined by tabs, tags dropped).</summary>
        private static string[] Rows(string html, string grid)
        {
            // Takes the grid from its opening tag up to the first closing table tag; a missing
            // grid yields no rows, and Skip(1) below drops the header row.
            string table = Regex.Match(html, "<table[^>]*id=\"" + grid + "\".*?</table>", RegexOptions.Singleline).Value;
            return Regex.Matches(table, "<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>().Skip(1)
                .Select(m => string.Join("\t", Regex.Matches(m.Groups[1].Value, "<td[^>]*>(.*?)</td>", RegexOptions.Singleline).Cast<Match>()
                    .Select(c => Regex.Replace(c.Groups[1].Value, "<[^>]*>", "").Trim()))).ToArray();
        }

        [Fact]
        public void TheHubFindsAUserByDepartmentAndOpensEachOfTheirReports()
        {
            string unit = Unique("部门");
            // lu[0] is used as the department id and lu[1] as the user id; the hub later lists the
            // user with the unit string in both of the first two cells.
            string[] lu = Site.NewUnit(unit, "");
            Site site = Site.SignedIn("GeneralStatisticsSEE");
            string page = site.GetText(Hub);
            // The department drop-down lists the new unit with a leading dash.
            Assert.Contains("<option value=\"" + lu[0] + "\">-" + unit + "</option>", page);
            // A search by name stays when the pager is used.
            string found = ExamData.Text(site.PostBack(Hub, page, new Dictionary<string, string> { { "txtUserName", unit }, { "btnSearch", "查询" } }));
            // __EVENTARGUMENT 1 asks myAspNetPager for page 1 while repeating the name; comparing
            // to a one-element array means no other user matches.
            found = ExamData.Text(site.PostBack(Hub, found, new Dictionary<string, string> { { "txtUserName", unit }, { "__EVENTARGUMENT", "1" } }, "myAspNetPager"));
            Assert.Equal(new[] { unit }, Rows(found, "gvUserList").Select(r => r.Split('\t')[0]).ToArray());

            // Starts again from the unfiltered page and changes ddlDepartment, raising its
            // postback, so only the department filter applies.
            page = ExamData.Text(site.PostBack(Hub, page, new Dictionary<string, string> { { "ddlDepartment", lu[0] } }, "ddlDepartment"));
            // Runs of spaces and line breaks in the buttons cell are collapsed to single spaces
            // before comparing; the record count below confirms exactly one match.
            Assert.Equal(new[] { unit + "\t" + unit + "\t培训计划 课程考试 单独考试 个人知识 职业规划 能力趋势 能力获得" },
                Rows(page, "gvUserList").Select(r => Regex.Replace(r, "[ \\r\\n]+", " ")).ToArray());
            Assert.Contains("共 <font color=red>1</font> 条记录", page);

            // q passes the department as postID and the user's id, as the personal pages take
            // them.
            string q = "?postID=" + lu[0] + "&userID=" + lu[1];
            // Each key is a link button of the row, and each value is script text the postback
            // reply must contain; three of them open modal dialogs instead of a show function.
            var links = new Dictionary<string, string>
            {
                { "lbtnTrainPlan", "showPlan('../Repoort/PersonalPlan.aspx" + q + "');" },
                { "lbtnCourseExam", "showCourseExam('../Repoort/PersonalCourseExam.aspx" + q + "');" },
                { "lbtnAloneExam", "showAloneExam('../Repoort/PersonalAloneExam.aspx" + q + "');" },
                { "lbtnKnowledge", "showKnowlege('../Repoort/MyKnowledge.aspx?userID=" + lu[1] + "');" },
                { "lbtnCareerPlan", "window.showModalDialog('../Repoort/CareerIntro.aspx" + q + "'" },
                { "lbtnAbilityGet", "window.showModalDialog('../Repoort/AbilityTrend.aspx?userID=" + lu[1] + "'" },
                { "lbtnAbilityTrend", "window.showModalDialog('../Repoort/AbilityGet.aspx?userID=" + lu[1] + "'" },
            };
            foreach (KeyValuePair<string, string> link in links)
            {
                // gvUserList$ctl02 names the first data row's controls; every click starts from
                // the department page, so one click's reply does not feed the next.
                Assert.Contains(link.Value, ExamData.Text(site.PostBack(Hub, page, new Dictionary<string, string>(), "gvUserList$ctl02$" + link.Key)));
            }
        }

        [Fact]
        public void EachPersonalReportShowsTheUsersOwnExamsPlansKnowledgeAndAbilities()
        {
            string name = Unique("员工");
            // Only the user id is kept; the empty second argument gives the unit no further
            // setting here.
            string user = Site.NewUnit(name, "")[1];

            // A taken and an untaken exam of approved elective courses, and a failed stand-alone exam.
            string taken = Unique("课程"), untaken = Unique("课程"), alone = Unique("单独");
            foreach (string course in new[] { taken, untaken })
            {
                int c = SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State) VALUES (0, @n, 1)", SqlHelper.P("@n", course));
                // Each course is applied for and approved by auditor 1, and gets an exam with a 60
                // pass mark.
                SqlHelper.Execute("INSERT INTO ApplyCourse (ApplierID, ApplyCourseID, ApplyTime, AuditID, AuditTime) VALUES (@u, @c, NOW(), 1, NOW())", SqlHelper.P("@u", user), SqlHelper.P("@c", c));
                int e = SqlHelper.Insert("INSERT INTO ExemOptionsSetting (CourseID, ExamTime, PassMark) VALUES (@c, '30', 60)", SqlHelper.P("@c", c));
                if (course == taken)
                {
                    // A mark of 80 with IsPass 1 is stored only for the taken course; the other
                    // course's exam stays without a mark.
                    SqlHelper.Execute("INSERT INTO UserExamMark (UserID, ExamID, Type, ExamMark, ExamTime, IsPass, IsCurrentFinish) VALUES (@u, @e, 1, 80, NOW(), 1, 1)", SqlHelper.P("@u", user), SqlHelper.P("@e", e));
                }
            }
            int exam = SqlHelper.Insert("INSERT INTO AloneExamSet (ExamName, StartTime, EndTime, PassMark, state) VALUES (@n, NOW(), NOW(), 60, 1)", SqlHelper.P("@n", alone));
            SqlHelper.Execute("INSERT INTO AloneExamUsers (ExamID, UserID) VALUES (@e, @u)", SqlHelper.P("@e", exam), SqlHelper.P("@u", user));
            // Stored against the AloneExamSet id with Type 4, a mark of 45 and IsPass 2, which the
            // page is expected to show as not passed.
            SqlHelper.Execute("INSERT INTO UserExamMark (UserID, ExamID, Type, ExamMark, ExamTime, IsPass, IsCurrentFinish) VALUES (@u, @e, 4, 45, NOW(), 2, 1)", SqlHelper.P("@u", user), SqlHelper.P("@e", exam));

            // Two approved plans of a new type; the first one's finish condition (30 minutes of study) is met.
            string type = Unique("类"), done = Unique("计划"), undone = Unique("计划");
            int typeId = SqlHelper.Insert("INSERT INTO PlanType (Name) VALUES (@n)", SqlHelper.P("@n", type));
            foreach (string plan in new[] { done, undone })
            {
                int p = SqlHelper.Insert("INSERT INTO Plan (TypeID, PlanName, Descrip, BeginTime, EndTime, State) VALUES (@t, @n, '说明', '2000-01-01', '2100-01-01', 1)", SqlHelper.P("@t", typeId), SqlHelper.P("@n", plan));
                int c = SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State) VALUES (0, @n, 1)", SqlHelper.P("@n", "课" + plan));
                int a = SqlHelper.Insert("INSERT INTO Activity (PlanID, Name, Type, ActivityID) VALUES (@p, '学习', 1, @c)", SqlHelper.P("@p", p), SqlHelper.P("@c", c));
                // The condition requires at least 30; the first plan's 30 minutes meet it, and the
                // second plan's 29 fall one short.
                SqlHelper.Execute("INSERT INTO Conditions (PlanID, ActivityID, ActivityType, ConditionType, GreaterEqual) VALUES (@p, @a, 1, 2, '30')", SqlHelper.P("@p", p), SqlHelper.P("@a", a));
                // Module 3 with the plan id as ModuleID ties these minutes to the plan and its
                // course.
                SqlHelper.Execute("INSERT INTO LearnTime (UserID, Module, ModuleID, CourseID, TotalTime) VALUES (@u, 3, @p, @c, @t)",
                    SqlHelper.P("@u", user), SqlHelper.P("@p", p), SqlHelper.P("@c", c), SqlHelper.P("@t", plan == done ? 30 : 29));
                // Each plan is applied for and passed, so both are listed on the personal plan
                // page.
                SqlHelper.Execute("INSERT INTO ApplyPlan (PlanID, UserID, ApplyType, IsPass) VALUES (@p, @u, 1, 1)", SqlHelper.P("@p", p), SqlHelper.P("@u", user));
            }

            // Points and a personal knowledge item; an ability reached today.
            SqlHelper.Execute("INSERT INTO Points (UserID, Point) VALUES (@u, 7)", SqlHelper.P("@u", user));
            SqlHelper.Execute("INSERT INTO Knowledge_P (ClassID, Title, UserID) VALUES (0, @t, @u)", SqlHelper.P("@t", Unique("知识")), SqlHelper.P("@u", user));
            string ability = Unique("能力");
            int abilityId = SqlHelper.Insert("INSERT INTO Ability (Name, Descrip, States) VALUES (@n, '会做事', 1)", SqlHelper.P("@n", ability));
            // State 1 marks the ability as achieved; its Descrip shows later in the ability page's
            // tooltip.
            SqlHelper.Execute("INSERT INTO AbilityAchieve (UserID, AbilityID, State) VALUES (@u, @a, 1)", SqlHelper.P("@u", user), SqlHelper.P("@a", abilityId));

            Site site = Site.SignedIn();
            // postID is fixed at 1, while userID selects the seeded user.
            string q = "?postID=1&userID=" + user;
            string[] courses = Rows(site.GetText("Repoort/PersonalCourseExam.aspx" + q), "gvAchievement");
            // Only the two approved courses appear: the taken one first with its mark and status,
            // the untaken one with the same placeholder in both columns.
            Assert.Equal(2, courses.Length);
            Assert.StartsWith(taken + "\t80\t已通过\t", courses[0]);
            Assert.StartsWith(untaken + "\t未考试\t未考试\t", courses[1]);
            Assert.StartsWith(alone + "\t45\t未通过\t", Rows(site.GetText("Repoort/PersonalAloneExam.aspx" + q), "gvAchievement").Single());

            string plans = site.GetText("Repoort/PersonalPlan.aspx" + q);
            // The first three plan cells are name, type and description, in insert order.
            Assert.Equal(new[] { done + "\t" + type + "\t说明", undone + "\t" + type + "\t说明" }, Rows(plans, "gvTrainingPlan").Select(r => string.Join("\t", r.Split('\t').Take(3))).ToArray());
            // Only the plan with 30 minutes gets the passed icon and green name; exactly one match
            // of the passed text on the page shows the 29-minute plan does not get it.
            Assert.Matches("title=\"通过\"[^>]*/>\\s*<span id=\"[^\"]*\" style=\"color:Green;\">" + done, plans);
            Assert.Single(Regex.Matches(plans, "通过").Cast<Match>());

            string knowledge = site.GetText("Repoort/MyKnowledge.aspx?userID=" + user);
            // The summary must show 7 points and one knowledge item, and must not show the
            // empty-state text.
            Assert.Contains("积分：7", knowledge);
            Assert.Contains("个人知识：1", knowledge);
            Assert.DoesNotContain("还没有知识积分", knowledge);

            string abilities = site.GetText("Repoort/PersonalAbility.aspx?userID=" + user);
            // The ability cell carries its description in a tooltip script, with the quotes
            // HTML-encoded as &#39;.
            Assert.Matches("<td onmouseover=\"javascript:showtip\\(&#39;会做事&#39;\\)\" onmouseout=\"javascript:hidetip\\(\\)\">\\s*" + ability, abilities);
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            // AbilityGet must count one ability for today's date, and AbilityTrend one for the
            // month, which is the yyyy-MM prefix of the date.
            Assert.Contains("<tr><td>" + today + "</td><td>1</td>", site.GetText("Repoort/AbilityGet.aspx?userID=" + user));
            Assert.Contains("<tr><td>" + today.Substring(0, 7) + "</td><td>1</td>", site.GetText("Repoort/AbilityTrend.aspx?userID=" + user));
        }
    }
}
