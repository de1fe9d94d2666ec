/*
 * Exercises the licence pages end to end. Each test writes its own licence, post link, abilities,
 * courses and learning minutes straight into the database through SqlHelper, then signs in through
 * Site, fetches a page with GetText and fires a WebForms postback with PostBack. Assertions check
 * the rendered HTML, the redirect Location, an alert script in the response body, or rows the page
 * wrote back, such as AbilityAchieve. The helpers chain in a fixed order: Licence returns the id
 * that Ability takes, and Ability returns the id that Course takes, so every course is reachable
 * from the post. Random suffixes from Unique keep each test's rows apart in a shared database, so
 * assertions search by those names rather than by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using LMS.DAL;
using Xunit;

namespace LMS.Tests
{
    /// <summary>Licences: working toward one (EnterLicense), the licences a user holds (LicenseInfo, PostsLicense, LicenseStatisticsInfo), the career plan, and the two controls.</summary>
    public class LicenseTests
    {
        /// <summary>
        /// Runs once, before the first test of the class uses Site or SqlHelper, so every test
        /// starts with the site configuration loaded.
        /// </summary>
        static LicenseTests() { Site.UseSiteConfig(); }

        private static string Unique(string prefix)
        {
            // Appends eight hex characters of a new GUID, e.g. prefix 证书 gives something like
            // 证书3f9a01bc. The page searches depend on these names appearing only in this test's
            // rows.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>A user of the authority stand-in.</summary>
        private static string NewUserId()
        {
            // The login doubles as the display name. The new user is read back by that login to
            // get the id the authority assigned, and [0] takes the single match for the unique
            // login.
            string login = Unique("u");
            Site.Authority().AddUser(new SMART_Authority.Model.User { LoginName = login, UserCName = login, Sex = "M" }, "1|1");
            return Site.Authority().GetUserByCon("", "", login)[0].ID;
        }

        private static Site As(string user)
        {
            // Signs in as this user, so EnterLicense's study and exam buttons check progress and
            // write rows for the same user the test seeded.
            return Site.SignedInAs(user, "u" + user, "学员" + user);
        }

        /// <summary>A licence meant for the post.</summary>
        private static int Licence(string name, string post)
        {
            // State 1 marks the licence as in use. The LicensePost row that follows ties it to the
            // post named in the EnterLicense and PostsLicense query strings.
            int id = SqlHelper.Insert("INSERT INTO License (Name, Descrip, State) VALUES (@n, @d, 1)", SqlHelper.P("@n", name), SqlHelper.P("@d", "说明" + name));
            SqlHelper.Execute("INSERT INTO LicensePost (LicenseID, PostID) VALUES (@l, @p)", SqlHelper.P("@l", id), SqlHelper.P("@p", post));
            return id;
        }

        private static void Issue(string user, int licence)
        {
            // Gives the user the licence outright. LicenseInfo, PostsLicense and the controls all
            // list licences that have such a row.
            SqlHelper.Execute("INSERT INTO UserLicense (UserID, LicenseID) VALUES (@u, @l)", SqlHelper.P("@u", user), SqlHelper.P("@l", licence));
        }

        /// <summary>An ability the licence asks for.</summary>
        private static int Ability(int licence, string name)
        {
            // The LicenseAbility row is what places the ability under the licence.
            int id = SqlHelper.Insert("INSERT INTO Ability (Name, States) VALUES (@n, 1)", SqlHelper.P("@n", name));
            SqlHelper.Execute("INSERT INTO LicenseAbility (LicenseID, AbilityID) VALUES (@l, @a)", SqlHelper.P("@l", licence), SqlHelper.P("@a", id));
            return id;
        }

        /// <summary>A course of the ability, with its standard minutes.</summary>
        private static int Course(int ability, string name, int minutes)
        {
            // Minutes is the course's standard length and the denominator of the progress
            // percentages: for example, 50 learnt of 100 shows 50%.
            int id = SqlHelper.Insert("INSERT INTO Course (TypeID, Name, Minutes, State) VALUES (0, @n, @m, 1)", SqlHelper.P("@n", name), SqlHelper.P("@m", minutes));
            SqlHelper.Execute("INSERT INTO AbilityCourse (AbilityID, CourseID) VALUES (@a, @c)", SqlHelper.P("@a", ability), SqlHelper.P("@c", id));
            return id;
        }

        private static int AbilityExam(int course)
        {
            // Having an ability exam is what makes a course need an exam rather than showing 无需考试.
            return SqlHelper.Insert("INSERT INTO AbilitiesExamSet (CourseID, ExamName) VALUES (@c, @n)", SqlHelper.P("@c", course), SqlHelper.P("@n", Unique("能力考试")));
        }

        /// <summary>Minutes the user has studied the course under the licence.</summary>
        private static void Learnt(string user, int licence, int course, int minutes)
        {
            // Deleting first keeps a single row per user, licence and course, so a second call
            // with a higher figure replaces the minutes instead of adding to them. Module 2 with
            // ModuleID set to the licence matches the type=2&pid=licence on the study redirect.
            SqlHelper.Execute("DELETE FROM LearnTime WHERE UserID=@u AND Module=2 AND ModuleID=@l AND CourseID=@c", SqlHelper.P("@u", user), SqlHelper.P("@l", licence), SqlHelper.P("@c", course));
            SqlHelper.Execute("INSERT INTO LearnTime (UserID, Module, ModuleID, CourseID, TotalTime) VALUES (@u, 2, @l, @c, @t)",
                SqlHelper.P("@u", user), SqlHelper.P("@l", licence), SqlHelper.P("@c", course), SqlHelper.P("@t", minutes));
        }

        private static int Reached(string user, int ability, int state)
        {
            // The tests see state 0 once a study has started and state 1 once the ability is
            // reached.
            return SqlHelper.Count("SELECT COUNT(*) FROM AbilityAchieve WHERE UserID=@u AND AbilityID=@a AND State=@s", SqlHelper.P("@u", user), SqlHelper.P("@a", ability), SqlHelper.P("@s", state));
        }

        private static string Row(string html, string grid, string text)
        {
            // With Singleline, .*? crosses line breaks but stops at the first </tr>, so each match
            // is one row. The result, e.g. gvCourseAndExam$ctl03, gets a button name such as
            // $lbtnStudy appended to form the postback event target.
            Match row = Regex.Matches(html, "<tr.*?</tr>", RegexOptions.Singleline).Cast<Match>().First(m => m.Value.Contains(text));
            return Regex.Match(row.Value, grid + "\\$ctl\\d+").Value;
        }

        private static string RowText(string html, string text)
        {
            // Uses the same row search but returns the row's markup, so per-course cells can be
            // asserted without matching text from other rows.
            return Regex.Matches(html, "<tr.*?</tr>", RegexOptions.Singleline).Cast<Match>().First(m => m.Value.Contains(text)).Value;
        }

        private static string Text(HttpResponseMessage r) { return r.Content.ReadAsStringAsync().Result; }

        [Fact]
        public void EnterLicenseShowsTheCoursesAndExamsPerAbilityAndStartsACourseStudy()
        {
            // c1 needs an exam and c2 needs none. The user has a passed Type 3 mark of 75 on c1's
            // exam and 50 of its 100 minutes, while c2 has no learning row at all.
            string user = NewUserId(), post = Unique("p"), name = Unique("证书"), ability = Unique("能力"), examined = Unique("课程"), plain = Unique("课程");
            int licence = Licence(name, post);
            int a = Ability(licence, ability);
            int c1 = Course(a, examined, 100), c2 = Course(a, plain, 50);
            SqlHelper.Execute("INSERT INTO UserExamMark (UserID, ExamID, Type, ExamMark, ExamTime, IsPass) VALUES (@u, @e, 3, 75, NOW(), 1)", SqlHelper.P("@u", user), SqlHelper.P("@e", AbilityExam(c1)));
            Learnt(user, licence, c1, 50);

            Site site = As(user);
            string url = "Career/EnterLicense.aspx?userid=" + user + "&postid=" + post;
            string page = site.GetText(url);
            Assert.Contains(">" + name + "</a>", page);
            Assert.Contains(ability, RowText(page, examined));
            // 50 learnt of 100 standard minutes gives 50%.
            Assert.Contains("50%", RowText(page, examined));
            Assert.Contains(">75</span>", RowText(page, examined));
            // With no LearnTime row for c2, its progress shows as 0%.
            Assert.Contains("0%", RowText(page, plain));
            Assert.Contains("无需考试", RowText(page, plain));

            // Pressing study on the plain course redirects to the course player under the licence,
            // and an AbilityAchieve row in state 0 is recorded.
            HttpResponseMessage r = site.PostBack(url, page, new Dictionary<string, string>(), Row(page, "gvCourseAndExam", plain) + "$lbtnStudy");
            Assert.Equal("/Learn/LearnCourse.aspx?Id=" + c2 + "&type=2&pid=" + licence, r.Headers.Location.OriginalString);
            Assert.Equal(1, Reached(user, a, 0));
        }

        [Fact]
        public void LicenseInfoListsTheUsersLicencesAndLeadsToTheirAbilities()
        {
            // One ability of the issued licence has a course and an AbilityAchieve row in state 1;
            // the other has neither.
            string user = NewUserId(), name = Unique("证书"), reached = Unique("能力"), open = Unique("能力");
            int licence = Licence(name, Unique("p"));
            Issue(user, licence);
            int a = Ability(licence, reached);
            Ability(licence, open);
            Course(a, Unique("课程"), 30);
            SqlHelper.Execute("INSERT INTO AbilityAchieve (UserID, AbilityID, State) VALUES (@u, @a, 1)", SqlHelper.P("@u", user), SqlHelper.P("@a", a));

            Site site = Site.SignedIn();
            string url = "Repoort/LicenseInfo.aspx?id=" + user;
            string page = site.GetText(url);
            Assert.Contains(name, page);
            // Clicks the first licence link of the DataList. It redirects to the statistics page
            // with the user, sta=1 and the licence id.
            HttpResponseMessage r = site.PostBack(url, page, new Dictionary<string, string>(), Regex.Match(page, "dlMyLicense\\$ctl\\d+\\$lbtnLicense").Value);
            string detail = r.Headers.Location.OriginalString;
            Assert.Equal("/Repoort/LicenseStatisticsInfo.aspx?uID=" + user + "&sta=1&Id=" + licence, detail);

            string info = site.GetText(detail);
            Assert.Contains("说明" + name, info);
            // The detail page has one row per ability: the reached one reads 已达到 and the other
            // 未达到.
            Assert.Contains("<td>" + reached + "</td><td>1</td><td>已达到</td>", info);
            Assert.Contains("<td>" + open + "</td><td>0</td><td>未达到</td>", info);
        }

        [Fact]
        public void PostsLicenseListsOnlyTheLicencesOfThePostTheUserHolds()
        {
            // Three licences are set up. held belongs to the post and is issued; notHeld belongs
            // to the post but is not issued; otherPost is issued but tied to another post. Only
            // held meets both conditions.
            string user = NewUserId(), post = Unique("p"), held = Unique("证书"), notHeld = Unique("证书"), otherPost = Unique("证书");
            int licence = Licence(held, post);
            Licence(notHeld, post);
            Issue(user, licence);
            Issue(user, Licence(otherPost, Unique("p")));

            Site site = Site.SignedIn();
            string url = "Repoort/PostsLicense.aspx?postID=" + post + "&userID=" + user;
            string page = site.GetText(url);
            Assert.Contains(held, page);
            Assert.DoesNotContain(notHeld, page);
            Assert.DoesNotContain(otherPost, page);
            // Unlike LicenseInfo, this page answers the click with a window.open script in the
            // body rather than a redirect.
            string shown = Text(site.PostBack(url, page, new Dictionary<string, string>(), Regex.Match(page, "dlMyLicense\\$ctl\\d+\\$lbtnLicense").Value));
            Assert.Contains("window.open('LicenseStatisticsInfo.aspx?uID=" + user + "&sta=1&Id=" + licence + "'", shown);
        }

        [Fact]
        public void CareerIntroShowsTheChosenPlanAndMarksTheLicencesHeld()
        {
            // Both licences belong to post 1. The user holds one, and a career plan listing both
            // is chosen for the user through UserProgramming.
            string user = NewUserId(), career = Unique("规划"), held = Unique("证书"), next = Unique("证书");
            int heldId = Licence(held, "1"), nextId = Licence(next, "1");
            Issue(user, heldId);
            int programming = SqlHelper.Insert("INSERT INTO Programming (Name, Descrip) VALUES (@n, @d)", SqlHelper.P("@n", career), SqlHelper.P("@d", "介绍" + career));
            SqlHelper.Execute("INSERT INTO ProgrammingLicense (ProgrammingID, LicenseID) VALUES (@p, @a), (@p, @b)", SqlHelper.P("@p", programming), SqlHelper.P("@a", heldId), SqlHelper.P("@b", nextId));
            SqlHelper.Execute("INSERT INTO UserProgramming (UserID, ProgrammingID) VALUES (@u, @p)", SqlHelper.P("@u", user), SqlHelper.P("@p", programming));

            string page = Site.SignedIn().GetText("Repoort/CareerIntro.aspx?postID=1&userID=" + user);
            Assert.Contains(">" + career + "</span>", page);
            Assert.Contains("介绍" + career, page);
            // The held licence is rendered in green, while the other stays a plain lbtnName_
            // label.
            Assert.Contains("style=\"color:Green;\">" + held + "</span>", page);
            Assert.Matches("lbtnName_\\d\">" + next + "</span>", page);
            // Exactly one ImgRight control appears across the plan's two licences.
            Assert.Single(Regex.Matches(page, "dlLicense\\$ctl\\d+\\$ImgRight").Cast<Match>());
            // A fresh user with no UserProgramming row gets the not-chosen message instead.
            Assert.Contains("您尚未选择职业规划！", Site.SignedIn().GetText("Repoort/CareerIntro.aspx?postID=1&userID=" + NewUserId()));
        }

        [Fact]
        public void TheControlsShowTheUsersPostLicencesReachedAbilitiesAndPlans()
        {
            string user = NewUserId(), post = Unique("p"), held = Unique("证书"), ability = Unique("能力");
            int licence = Licence(held, post);
            Issue(user, licence);
            // The ability is not linked to the licence; the user only has an AbilityAchieve row
            // for it in state 1. Its Descrip feeds the showtip tooltip asserted below.
            int a = SqlHelper.Insert("INSERT INTO Ability (Name, Descrip, States) VALUES (@n, @d, 1)", SqlHelper.P("@n", ability), SqlHelper.P("@d", "说明" + ability));
            SqlHelper.Execute("INSERT INTO AbilityAchieve (UserID, AbilityID, State) VALUES (@u, @a, 1)", SqlHelper.P("@u", user), SqlHelper.P("@a", a));
            // an enabled plan given to the post (as PlanTarget saves it)
            string plan = Unique("计划");
            int type = SqlHelper.Insert("INSERT INTO PlanType (Name) VALUES (@n)", SqlHelper.P("@n", Unique("类")));
            // The begin and end times bracket the present, so the plan's window includes the day
            // the test runs.
            int p = SqlHelper.Insert("INSERT INTO Plan (TypeID, PlanName, BeginTime, EndTime, State) VALUES (@t, @n, '2000-01-01', '2100-01-01', 1)", SqlHelper.P("@t", type), SqlHelper.P("@n", plan));
            SqlHelper.Execute("INSERT INTO QueryCondition (Type, ComeFromCon, ConditionType, ConditionValue) VALUES (1, @p, '2', @v)", SqlHelper.P("@p", p), SqlHelper.P("@v", post));

            Site site = Site.SignedIn();
            string url = "UserControls/ControlHost.aspx?userID=" + user + "&postID=" + post;
            string page = site.GetText(url);
            Assert.Contains(">" + plan + "</a>", page);
            Assert.Contains(held, page);
            Assert.Contains("<td>" + ability + "</td>", page);
            // The description is HTML-encoded inside the showtip call, so its quotes appear as
            // &#39;.
            Assert.Contains("showtip(&#39;说明" + ability + "&#39;)", page);
            // The button inside the embedded PostsLicense1 control carries that prefix in its
            // event target. Its redirect goes under /Career/, not /Repoort/ as on the standalone
            // page.
            HttpResponseMessage r = site.PostBack(url, page, new Dictionary<string, string>(), Regex.Match(page, "PostsLicense1\\$dlMyLicense\\$ctl\\d+\\$lbtnLicense").Value);
            Assert.Equal("/Career/LicenseStatisticsInfo.aspx?uID=" + user + "&sta=1&Id=" + licence, r.Headers.Location.OriginalString);
            Assert.Contains(held, site.GetText(r.Headers.Location.OriginalString));
        }

        [Fact]
        public void TheAbilityExamOpensOnlyFromEightyPercentOfTheCourse()
        {
            // One course of 100 standard minutes with an ability exam, and 79 minutes learnt: one
            // minute short of 80%.
            string user = NewUserId(), post = Unique("p"), course = Unique("课程");
            int licence = Licence(Unique("证书"), post);
            int a = Ability(licence, Unique("能力"));
            int c = Course(a, course, 100);
            int exam = AbilityExam(c);
            Learnt(user, licence, c, 79);

            Site site = As(user);
            string url = "Career/EnterLicense.aspx?userid=" + user + "&postid=" + post;
            string page = site.GetText(url);
            // At 79 of 100, the exam button only returns the keep-studying alert.
            Assert.Contains("alert('您的学习进度未达到80%，请继续学习！');", Text(site.PostBack(url, page, new Dictionary<string, string>(), Row(page, "gvCourseAndExam", course) + "$lbtnExam")));

            Learnt(user, licence, c, 80);
            // The page is fetched again so the postback is built from a page rendered after the
            // minutes changed.
            page = site.GetText(url);
            HttpResponseMessage r = site.PostBack(url, page, new Dictionary<string, string>(), Row(page, "gvCourseAndExam", course) + "$lbtnExam");
            // At 80 of 100, the same button redirects to the online ability exam with the ability,
            // exam and course ids.
            Assert.Equal("/Exam/OnLineExamAble.aspx?strAbleID=" + a + "&ExamID=" + exam + "&CourseID=" + c, r.Headers.Location.OriginalString);
        }

        [Fact]
        public void AnAbilityWithoutExamsIsReachedWhenEveryCourseOfItHasEightyPercent()
        {
            string user = NewUserId(), post = Unique("p"), first = Unique("课程"), second = Unique("课程");
            int licence = Licence(Unique("证书"), post);
            int a = Ability(licence, Unique("能力"));
            // c1 at 80 of 100 is 80%, but c2 at 7 of 10 is 70%, so not every course of this
            // exam-less ability has reached 80%.
            int c1 = Course(a, first, 100), c2 = Course(a, second, 10);
            Learnt(user, licence, c1, 80);
            Learnt(user, licence, c2, 7);

            Site site = As(user);
            string url = "Career/EnterLicense.aspx?userid=" + user + "&postid=" + post;
            string page = site.GetText(url);
            // On an exam-less course, the exam button only alerts that enough minutes suffice.
            // With c2 at 70%, no state 1 achievement is written.
            Assert.Contains("alert('此门课程无需考试，只要修满学时即可！');", Text(site.PostBack(url, page, new Dictionary<string, string>(), Row(page, "gvCourseAndExam", first) + "$lbtnExam")));
            Assert.Equal(0, Reached(user, a, 1));

            // Raising c2 to 8 of 10 (80%) and pressing the same button again records the ability
            // as reached in state 1.
            Learnt(user, licence, c2, 8);
            page = site.GetText(url);
            site.PostBack(url, page, new Dictionary<string, string>(), Row(page, "gvCourseAndExam", first) + "$lbtnExam");
            Assert.Equal(1, Reached(user, a, 1));
            // The second course's row then shows 是.
            Assert.Contains(">是</span>", RowText(site.GetText(url), second));
        }
    }
}
