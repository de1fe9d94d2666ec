/*
 * Checks the personal left panel pages, Left.aspx and left_new.aspx, against rows written for a
 * signed-in user. Data goes straight into the database through SqlHelper: licences, career plans,
 * abilities, points, knowledge, and course and plan applications. Users come from Site.NewUnit or
 * the authority object, and each test signs in and matches the returned HTML. The course and plan
 * figures on left_new are checked as a rise of one over a reading taken before the inserts, not as
 * absolute values.
 */
using System;
using System.Text.RegularExpressions;
using LMS.DAL;
using Xunit;

namespace LMS.Tests
{
    /// <summary>The personal left panel (Left, left_new): the user, the licence, career, knowledge and ability boxes, the course and plan counts, the menu.</summary>
    public class LeftPanelTests
    {
        /// <summary>
        /// Site configuration is applied once, before any test in this class.
        /// </summary>
        static LeftPanelTests() { Site.UseSiteConfig(); }

        /// <summary>A user of the authority stand-in (the reports name every user they count).</summary>
        private static string NewUserId()
        {
            string login = Unique("u");
            // The login serves as both login and display name; the generated ID is read from the
            // first match of a lookup by that unique login.
            Site.Authority().AddUser(new SMART_Authority.Model.User { LoginName = login, UserCName = login, Sex = "M" }, "1|1");
            return Site.Authority().GetUserByCon("", "", login)[0].ID;
        }

        private static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        private static int Label(string html, string id)
        {
            // Reads the digits inside the span with this id; a missing span leaves an empty group,
            // and int.Parse throws.
            return int.Parse(Regex.Match(html, "<span id=\"" + id + "\">([0-9]+)</span>").Groups[1].Value);
        }

        private static int AddLicence(string name)
        {
            return SqlHelper.Insert("INSERT INTO License (Name, State) VALUES (@n, 1)", SqlHelper.P("@n", name));
        }

        private static void Issue(string user, int licence)
        {
            SqlHelper.Execute("INSERT INTO UserLicense (UserID, LicenseID, PostID) VALUES (@u, @l, '1')", SqlHelper.P("@u", user), SqlHelper.P("@l", licence));
        }

        private static void Achieve(string user, string ability)
        {
            // Creates an ability with States 1 and records the user as having achieved it, with
            // State 1.
            int id = SqlHelper.Insert("INSERT INTO Ability (Name, States) VALUES (@n, 1)", SqlHelper.P("@n", ability));
            SqlHelper.Execute("INSERT INTO AbilityAchieve (UserID, AbilityID, State) VALUES (@u, @a, 1)", SqlHelper.P("@u", user), SqlHelper.P("@a", id));
        }

        [Fact]
        public void ThePanelShowsTheUsersLicenceCareerKnowledgeAbilityAndCountsTheirCoursesAndPlans()
        {
            // Element 1 of NewUnit's result is used as the user id; the unit name is expected
            // later in lblPosition.
            string unit = Unique("部门"), user = Site.NewUnit(unit, "")[1];
            Site site = Site.SignedInAs(user, "u" + user, "学员" + user);
            // This is the baseline for lblCourse and lblPlan, read before any of this user's rows
            // exist.
            string before = site.GetText("left_new.aspx");

            string held = Unique("证书"), next = Unique("证书"), career = Unique("规划"), ability = Unique("能力");
            int heldId = AddLicence(held), nextId = AddLicence(next);
            Issue(user, heldId);
            int programming = SqlHelper.Insert("INSERT INTO Programming (Name) VALUES (@n)", SqlHelper.P("@n", career));
            // The career plan lists both licences. The panel should mark the issued one as
            // obtained and list the other plainly.
            SqlHelper.Execute("INSERT INTO ProgrammingLicense (ProgrammingID, LicenseID) VALUES (@p, @a), (@p, @b)",
                SqlHelper.P("@p", programming), SqlHelper.P("@a", heldId), SqlHelper.P("@b", nextId));
            SqlHelper.Execute("INSERT INTO UserProgramming (UserID, ProgrammingID) VALUES (@u, @p)", SqlHelper.P("@u", user), SqlHelper.P("@p", programming));
            Achieve(user, ability);
            SqlHelper.Execute("INSERT INTO Points (UserID, Point) VALUES (@u, 7)", SqlHelper.P("@u", user));
            SqlHelper.Execute("INSERT INTO Knowledge_P (ClassID, Title, UserID) VALUES (0, @t, @u)", SqlHelper.P("@t", Unique("知识")), SqlHelper.P("@u", user));
            int course = SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State) VALUES (0, @n, 1)", SqlHelper.P("@n", Unique("课程")));
            // The course application with AuditID 1 and the plan application with IsPass 1 are the
            // rows expected to raise lblCourse and lblPlan by one each.
            SqlHelper.Execute("INSERT INTO ApplyCourse (ApplierID, ApplyCourseID, AuditID) VALUES (@u, @c, 1)", SqlHelper.P("@u", user), SqlHelper.P("@c", course));
            int plan = SqlHelper.Insert("INSERT INTO Plan (TypeID, PlanName, BeginTime, EndTime, State) VALUES (0, @n, '2000-01-01', '2100-01-01', 1)", SqlHelper.P("@n", Unique("计划")));
            SqlHelper.Execute("INSERT INTO ApplyPlan (PlanID, UserID, IsPass) VALUES (@p, @u, 1)", SqlHelper.P("@p", plan), SqlHelper.P("@u", user));

            // The photo path is built from the user id, and the ability and knowledge figures are
            // both 1.
            string left = site.GetText("Left.aspx");
            Assert.Contains("<span id=\"lblName\">学员" + user + "</span>", left);
            Assert.Contains("<span id=\"lblPosition\">" + unit + "</span>", left);
            Assert.Contains("upload/userphoto/" + user + ".jpg", left);
            Assert.Contains(held + "</td>", left);
            Assert.Contains(career, left);
            Assert.Contains(held + "（已获得）", left);
            Assert.Contains(next + "</td>", left);
            Assert.Equal(1, Label(left, "MyAbility1_lblAbilityCount"));
            Assert.Contains(ability, left);
            Assert.Contains("个人知识：1", left);

            string after = site.GetText("left_new.aspx");
            Assert.Equal(Label(before, "lblCourse") + 1, Label(after, "lblCourse"));
            Assert.Equal(Label(before, "lblPlan") + 1, Label(after, "lblPlan"));
            Assert.Contains("积分：7", after);
            Assert.Contains("个人知识：1", after);
        }

        [Fact]
        public void TheLicenceBoxShowsTheFirstThreeAndTheAbilityBoxCutsLongNamesAndMarksMoreThanFive()
        {
            string user = NewUserId();
            // Four licences are issued, but the box shows only three, so the third appears and the
            // fourth does not.
            string[] licences = { Unique("证书"), Unique("证书"), Unique("证书"), Unique("证书") };
            foreach (string l in licences)
            {
                Issue(user, AddLicence(l));
            }
            // A 7-character prefix plus 8 hex digits gives 15 characters. The panel keeps the
            // first 10 (the prefix and three hex digits) and adds "...", so the full name never
            // appears.
            string longName = Unique("很长的能力名称");
            Achieve(user, longName);
            // Five more abilities make six, more than the box lists, so the count reads 6 and the
            // "......" marker appears.
            for (int i = 0; i < 5; i++)
            {
                Achieve(user, Unique("能"));
            }

            string left = Site.SignedInAs(user, "u" + user, "学员" + user).GetText("Left.aspx");
            Assert.Contains(licences[2], left);
            Assert.DoesNotContain(licences[3], left);
            Assert.DoesNotContain("您还没有获得证书", left);
            Assert.Equal(6, Label(left, "MyAbility1_lblAbilityCount"));
            Assert.Contains(longName.Substring(0, 10) + "...</br>", left);
            Assert.DoesNotContain(longName, left);
            Assert.Contains("......", left);
        }

        [Fact]
        public void AUserWithNothingSeesTheEmptyBoxesAndZeroFigures()
        {
            // This user has no rows at all. Left.aspx shows both empty-box messages and an ability
            // count of 0 and leaves out the knowledge line, while left_new shows that line as 0.
            string user = NewUserId();
            Site site = Site.SignedInAs(user, "u" + user, "学员" + user);
            string left = site.GetText("Left.aspx");
            Assert.Contains("您还没有获得证书", left);
            Assert.Contains("您尚未选择职业规划！", left);
            Assert.Equal(0, Label(left, "MyAbility1_lblAbilityCount"));
            Assert.DoesNotContain("个人知识：", left);
            Assert.Contains("个人知识：0", site.GetText("left_new.aspx"));
        }

        [Fact]
        public void MenuEntriesAndSectionsFollowTheUsersRights()
        {
            // Menu links follow the rights. UrgeLicenseSEE brings the UrgeLicense link but not
            // UrgePlan, and without a statistics right the report section is absent.
            string urgeLicence = Site.SignedIn("UrgeLicenseSEE", "AfficheSEE").GetText("Left.aspx");
            Assert.Contains("/SysManage/UrgeLicense.aspx", urgeLicence);
            Assert.DoesNotContain("/SysManage/UrgePlan.aspx", urgeLicence);
            Assert.Contains("/SysManage/AfficheLFRM.aspx", urgeLicence);
            Assert.DoesNotContain("统计报表", urgeLicence);

            // UrgePlanSEE alone still gives no UrgePlan link, and neither the online learning nor
            // the notice section appears, while GeneralStatisticsSEE brings the statistics report
            // link.
            string urgePlanOnly = Site.SignedIn("UrgePlanSEE", "GeneralStatisticsSEE").GetText("Left.aspx");
            Assert.DoesNotContain("/SysManage/UrgePlan.aspx", urgePlanOnly);
            Assert.DoesNotContain("在线学习", urgePlanOnly);
            Assert.DoesNotContain("公告与时间限制", urgePlanOnly);
            Assert.Contains("/Repoort/GeneralStatistics.aspx", urgePlanOnly);
        }
    }
}
