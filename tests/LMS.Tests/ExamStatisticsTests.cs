/*
 * Seeds exam data straight into the database with SqlHelper, then signs in to the site and checks
 * the statistics pages it renders. The ability-exam tests build an ability, course and exam chain
 * with AbilityExam and record sittings with Mark. They then select the ability through
 * ChooseAbility and assert the totals and pass rate, or the per-ten-point counts that Counts
 * parses. The stand-alone exam test instead has two new users sit the exam through the online exam
 * page via Take. It then follows the score link on the exam list to the pop-up and reads its
 * distribution.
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
    /// <summary>Exam statistics: an ability exam's pass rate (ExamPassRateLFRM), profile and report (AbleExamProfileLFRM, AbleExamReportLFRM),
    /// and a stand-alone exam's score distribution (ScoreDistribute, the pop-up of AloneExamSetLFRM).</summary>
    public class ExamStatisticsTests
    {
        /// <summary>
        /// Runs once, before any test in this class, so every SqlHelper and Site call below happens
        /// after Site.UseSiteConfig.
        /// </summary>
        static ExamStatisticsTests() { Site.UseSiteConfig(); }

        /// <summary>An ability holding a new course, and that course's ability exam; returns {abilityId, examId}.</summary>
        private static int[] AbilityExam()
        {
            string name = ExamData.NewName("能力");
            // The ability and the course share one generated name.
            int ability = SqlHelper.Insert("INSERT INTO Ability (Name, States) VALUES (@n, 1)", SqlHelper.P("@n", name));
            int course = SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State) VALUES (0, @n, 1)", SqlHelper.P("@n", name));
            // The exam is attached to the course rather than the ability, so the pages reach it
            // through this AbilityCourse link.
            SqlHelper.Execute("INSERT INTO AbilityCourse (AbilityID, CourseID) VALUES (@a, @c)", SqlHelper.P("@a", ability), SqlHelper.P("@c", course));
            // PassMark 60 matches the threshold Mark uses to set IsPass.
            int exam = SqlHelper.Insert("INSERT INTO AbilitiesExamSet (CourseID, ExamName, PassMark) VALUES (@c, @n, 60)", SqlHelper.P("@c", course), SqlHelper.P("@n", name));
            // The ability id is at index 0 and the exam id at index 1; the tests index the array
            // this way.
            return new[] { ability, exam };
        }

        /// <summary>A new candidate's sitting of exam category type (3 ability), as the ability-exam page (not in the build) saves it: -1 while unfinished, passed from 60.</summary>
        private static void Mark(int exam, int type, int mark)
        {
            // Each call uses a new user id, so every sitting belongs to a different candidate.
            // IsPass is 1 only for marks from 60 up: 80 gives 1, while both 30 and the unfinished
            // -1 give 2.
            SqlHelper.Execute("INSERT INTO UserExamMark (UserID, ExamID, Type, ExamMark, ExamTime, IsPass) VALUES (@u, @e, @t, @m, NOW(), @p)",
                SqlHelper.P("@u", ExamData.NewName("u")), SqlHelper.P("@e", exam), SqlHelper.P("@t", type), SqlHelper.P("@m", mark), SqlHelper.P("@p", mark >= 60 ? 1 : 2));
        }

        /// <summary>Opens the page and chooses the ability in its list (the page opens on the first one, choosing it again changes nothing).</summary>
        private static string ChooseAbility(Site site, string url, int ability)
        {
            string page = site.GetText(url);
            // Matches the exact markup of a selected option with this ability's value; if it is
            // already selected, a postback would change nothing and is skipped.
            if (Site.Select(page, "ddlAble").Contains("<option selected=\"selected\" value=\"" + ability + "\">"))
            {
                return page;
            }
            // Posts the new dropdown value with ddlAble as the event target, so the page rebinds
            // for that ability.
            return ExamData.Text(site.PostBack(url, page, new Dictionary<string, string> { { "ddlAble", ability.ToString() } }, "ddlAble"));
        }

        /// <summary>The numbers of takers per ten points shown by a chart bound to SelectAbleMarkMap.</summary>
        private static string Counts(string page)
        {
            // Captures the count cell that follows each range cell, in page order, and joins the
            // counts with commas. A page with no such rows gives an empty string.
            return string.Join(",", Regex.Matches(page, "<td>[0-9]+-[0-9]+分</td><td>([0-9]+)</td>").Cast<Match>().Select(m => m.Groups[1].Value));
        }

        [Fact]
        public void PassRateIsTheAbilityExamsPassesOverItsTakers()
        {
            int[] ae = AbilityExam();
            Mark(ae[1], 3, 80);
            Mark(ae[1], 3, 30);
            Mark(ae[1], 3, -1);
            string page = ChooseAbility(Site.SignedIn("ExamPassRateLFRMSEE"), "Exam/ExamPassRateLFRM.aspx", ae[0]);
            // The -1 sitting is not counted as a taker, so the total is 2 with 1 pass, and 1/2
            // shows as 50.00%.
            Assert.Contains("总人数：2  考试通过人数：1  通过率：50.00%", page);
        }

        [Fact]
        public void PassRateCountsTheUsersOfThePostsWhoseLicenceAsksForTheAbility()
        {
            int[] ae = AbilityExam();
            Mark(ae[1], 3, 80);
            Mark(ae[1], 3, 70);
            // The first element that Site.NewUnit returns is used as the post id.
            string unit = ExamData.NewName("岗位"), post = Site.NewUnit(unit, "")[0];
            // The licence takes the unit name so it is distinct from existing licences.
            int licence = SqlHelper.Insert("INSERT INTO License (Name, State) VALUES (@n, 1)", SqlHelper.P("@n", unit));
            SqlHelper.Execute("INSERT INTO LicenseAbility (LicenseID, AbilityID) VALUES (@l, @a)", SqlHelper.P("@l", licence), SqlHelper.P("@a", ae[0]));
            SqlHelper.Execute("INSERT INTO LicensePost (LicenseID, PostID) VALUES (@l, @p)", SqlHelper.P("@l", licence), SqlHelper.P("@p", post));
            string page = ChooseAbility(Site.SignedIn("ExamPassRateLFRMSEE"), "Exam/ExamPassRateLFRM.aspx", ae[0]);
            // Linking the post to the ability through the licence raises the total from the two
            // sittings to 3 while passes stay at 2, so 2/3 shows as 66.67%.
            Assert.Contains("总人数：3  考试通过人数：2  通过率：66.67%", page);
        }

        [Fact]
        public void AbilityExamReportAndProfileShowItsHandedInMarksPerTenPoints()
        {
            int[] ae = AbilityExam();
            Mark(ae[1], 3, 35);
            Mark(ae[1], 3, 95);
            Mark(ae[1], 3, 100);
            Mark(ae[1], 3, -1);
            Site site = Site.SignedIn("AbleExamReportLFRMSEE");
            // 35 falls in the fourth bucket (30 to 40). 95 and 100 both fall in the tenth, so a
            // full mark joins the 90 to 100 bucket. The -1 sitting appears nowhere.
            Assert.Equal("0,0,0,1,0,0,0,0,0,2", Counts(ChooseAbility(site, "Exam/AbleExamReportLFRM.aspx", ae[0])));

            string url = "Exam/AbleExamProfileLFRM.aspx", page = ChooseAbility(site, url, ae[0]);
            // The profile page needs both the ability and the exam chosen, then the search button
            // posted, before it shows the distribution.
            page = ExamData.Text(site.PostBack(url, page, new Dictionary<string, string> { { "ddlAble", ae[0].ToString() }, { "ddlExam", ae[1].ToString() }, { "btnSearch", "查询" } }));
            // Each match runs from a full-width opening bracket to the person count. Only the two
            // non-empty buckets appear, in page order.
            Assert.Equal(new[] { "（30分—40分）1人", "（90分—100分）2人" }, Regex.Matches(page, "（[^<]*人").Cast<Match>().Select(m => m.Value));
        }

        /// <summary>A user of the authority stand-in who takes the stand-alone exam through OnLineExamAlone, giving one answer.</summary>
        private static void Take(int exam, string answer)
        {
            string login = ExamData.NewName("u");
            // The new user is added to the authority service first, so the site can sign them in
            // by the id it assigns.
            Site.Authority().AddUser(new User { LoginName = login, UserCName = login, Sex = "M" }, "1|1");
            // Looks the user up by login to read the id the service generated.
            string user = Site.Authority().GetUserByCon("", "", login)[0].ID;
            // Enrols the user in the exam before the exam page is opened.
            SqlHelper.Execute("INSERT INTO AloneExamUsers (ExamID, UserID) VALUES (@e, @u)", SqlHelper.P("@e", exam), SqlHelper.P("@u", user));
            Site site = Site.SignedInAs(user, login, login);
            // The Referer is set as if the user had come from the join page before the exam page
            // is requested.
            site.Referer = "Exam/JoinAloneExamLFRM.aspx";
            string url = "Exam/OnLineExamAlone.aspx?ExamID=" + exam;
            // The first postback starts the exam; its response carries the question form that the
            // hand-in post needs.
            string page = ExamData.Text(site.PostBack(url, site.GetText(url), new Dictionary<string, string> { { "btnStart", "开始考试" } }));
            // Posts the chosen radio button together with the hand-in button in one request.
            ExamData.Text(site.PostBack(url, page, new Dictionary<string, string> { { "opt", answer }, { "btnEnd", "交卷" } }));
        }

        [Fact]
        public void ScoreDistributionOfAStandAloneExamCountsItsTakersPerTenPoints()
        {
            string name = ExamData.NewName("单独考试");
            int course = SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State) VALUES (0, @n, 1)", SqlHelper.P("@n", name));
            int question = ExamData.Question(course, 1, 1);
            // Adds two options to the single question, so rbtnA and rbtnB each pick one of them.
            SqlHelper.Execute("INSERT INTO ExamOptions (ThemaID, Content, OptionType) VALUES (@t, '对', 1), (@t, '错', 1)", SqlHelper.P("@t", question));
            // The exam window runs from an hour before now to an hour after, so it is open while
            // the test runs.
            int exam = SqlHelper.Insert("INSERT INTO AloneExamSet (ExamName, ExamTime, StartTime, EndTime, PassMark, IsCanRetry, ReExam, SetType, SetMarkType, RadioButtons, state)"
                + " VALUES (@n, 30, @s, @e, 60, 2, 0, 1, 1, 1, 1)", SqlHelper.P("@n", name), SqlHelper.P("@s", DateTime.Now.AddHours(-1)), SqlHelper.P("@e", DateTime.Now.AddHours(1)));
            // Draws the paper from the course: one radio question at the level given.
            SqlHelper.Execute("INSERT INTO AloneExamSetJoinTable (ExamNameID, CourseID, RadioButtons, RadioEasy) VALUES (@e, @c, 1, 1)", SqlHelper.P("@e", exam), SqlHelper.P("@c", course));
            Take(exam, "rbtnA");
            // One of the two answers scores full marks and the other none, which is why the
            // assertion expects one taker in the 0 to 10 bucket and one in the 90 to 100 bucket.
            Take(exam, "rbtnB");

            Site site = Site.SignedIn("AloneExamSetLFRMSEE");
            string list = "Exam/AloneExamSetLFRM.aspx";
            // Filters the exam list by the unique name, so the grid holds this exam's row.
            string page = ExamData.Text(site.PostBack(list, site.GetText(list), new Dictionary<string, string> { { "txtExamName", name }, { "btnSearch", "查询" } }));
            // Clicks the score link in that row and pulls the URL out of the showWindow call that
            // the response writes.
            string popup = Regex.Match(ExamData.Text(site.PostBack(list, page, new Dictionary<string, string>(), ExamData.RowLink(page, "gvExamName", name, "lbtnScore"))),
                "showWindow\\('([^']*)'\\)").Groups[1].Value;
            // Score links from this list pass examtype 4 with the exam id.
            Assert.Equal("ScoreDistribute.aspx?examid=" + exam + "&examtype=4", popup);
            Assert.Equal("1,0,0,0,0,0,0,0,0,1", Counts(site.GetText("Exam/" + popup)));
        }
    }
}
