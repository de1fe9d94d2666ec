/*
 * Exercises the learning reports end to end over HTTP. Each test seeds its own data, either
 * through the site's own pages (the learning heartbeat, the rating form) or by direct SQL inserts,
 * then reads the report pages as HTML and compares grid rows. Random suffixes from Unique keep
 * each test's names apart from rows left by earlier runs. AboveTop picks a value one above every
 * user's current total, so a freshly seeded learner outranks everyone already in the shared
 * database. Rows flattens a grid into tab-joined cell text, which is what the assertions compare
 * against.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using LMS.DAL;
using SMART_Authority.Model;
using Xunit;

namespace LMS.Tests
{
    /// <summary>The learning reports (/Repoort/): course progress, monthly and unit figures, course ratings, and the learning-time, ability and points rankings with the learning-time chart.</summary>
    public class LearningReportTests
    {
        /// <summary>
        /// Site.UseSiteConfig is called once, before any member of this class is used, so every
        /// helper below talks to the configured site.
        /// </summary>
        static LearningReportTests() { Site.UseSiteConfig(); }

        private static string Unique(string prefix)
        {
            // Appends eight hex characters of a new GUID, e.g. 课程 becomes 课程 plus something like
            // 3f2a9c1b, which makes a clash with rows from earlier runs unlikely.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>A user of the authority stand-in (in the organisation and position given as AddUser takes them); returns its id.</summary>
        private static string NewUser(string login, string position = "1|1")
        {
            Site.Authority().AddUser(new User { LoginName = login, UserCName = login, Sex = "M" }, position);
            // Looks the user back up by login name to get the id assigned on adding; the login
            // comes from Unique, so index 0 is taken to be this user.
            return Site.Authority().GetUserByCon("", "", login)[0].ID;
        }

        /// <summary>A new bottom unit under the root with two users in it: unit id, type id, the two user ids.</summary>
        private static string[] NewUnitWithTwoUsers(string unit)
        {
            // The bottom node's ID is used as the type in both position strings and is returned as
            // made[1], which the units report test later picks in its tree drop-down.
            string type = Site.Authority().GetBottomNode().ID, org = Site.NewUnit(unit)[0];
            return new[] { org, type, NewUser(unit + "甲", "1|1-" + org + "|" + type), NewUser(unit + "乙", "1|1-" + org + "|" + type) };
        }

        /// <summary>The learning page's heartbeat from the user's own browser: five minutes of the course a beat.</summary>
        private static void Beat(string user, int course, int times)
        {
            // Signs in as the learner, so each heartbeat is credited to that user; the tests
            // expect every GET of Default3.aspx to add five minutes, so two beats give 10.
            Site site = Site.SignedInAs(user, "u" + user, "学员" + user);
            for (int i = 0; i < times; i++)
            {
                site.GetText("Learn/Default3.aspx?userid=" + user + "&Module=1&ModuleID=" + course + "&CourseID=" + course);
            }
        }

        private static int AboveTop(string table, string column)
        {
            // Sums the column per user and adds one to the largest sum, e.g. totals 40 and 55 give
            // 56, and an empty table gives 0 + 1 = 1. The column argument may be an expression, as
            // the ability test passes a condition.
            return Convert.ToInt32(SqlHelper.Scalar("SELECT IFNULL(MAX(t), 0) + 1 FROM (SELECT SUM(" + column + ") AS t FROM " + table + " GROUP BY UserID) x"));
        }

        private static string Text(HttpResponseMessage r)
        {
            // Fails the test unless the response is 200, naming the requested URL, then reads the
            // body synchronously.
            Site.Assert200(r, r.RequestMessage.RequestUri.ToString());
            return r.Content.ReadAsStringAsync().Result;
        }

        /// <summary>The page after a postback with the fields given.</summary>
        private static string Post(Site site, string url, Dictionary<string, string> fields, string target = "")
        {
            // GETs the page first so the postback is built from that page's current form; target
            // is passed through to PostBack, as the drop-down and pager tests use it with a
            // control name.
            return Text(site.PostBack(url, site.GetText(url), fields, target));
        }

        /// <summary>The text of each data row of the grid (cells joined by tabs, tags dropped).</summary>
        private static string[] Rows(string html, string grid)
        {
            // Takes the grid from its opening tag up to the first closing table tag after it; a
            // page without that grid gives an empty string and so no rows. Skip(1) below drops the
            // header row.
            string table = Regex.Match(html, "<table[^>]*id=\"" + grid + "\".*?</table>", RegexOptions.Singleline).Value;
            return Regex.Matches(table, "<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>().Skip(1)
                .Select(m => string.Join("\t", Regex.Matches(m.Groups[1].Value, "<td[^>]*>(.*?)</td>", RegexOptions.Singleline).Cast<Match>()
                    .Select(c => Regex.Replace(c.Groups[1].Value, "<[^>]*>", "").Trim()))).ToArray();
        }

        private static int NewCourse(string name, int type, int minutes)
        {
            // State 1 and Credit 2 are fixed; Minutes is the standard time the progress report
            // compares learned minutes with.
            return SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State, Minutes, Credit) VALUES (@t, @n, 1, @m, 2)",
                SqlHelper.P("@t", type), SqlHelper.P("@n", name), SqlHelper.P("@m", minutes));
        }

        [Fact]
        public void CourseProgressShowsEachLearnersMinutesAndShareOfTheStandardTime()
        {
            string name = Unique("课程");
            int course = NewCourse(name, 0, 20);
            // Two beats and one beat give 10 and 5 minutes against the course's 20-minute
            // standard.
            Beat(NewUser(Unique("学")), course, 2);
            Beat(NewUser(Unique("学")), course, 1);

            string page = Post(Site.SignedIn(), "Repoort/CourseStudyInfo.aspx", new Dictionary<string, string> { { "txtCourseName", name }, { "btnSearch", "查询" } });
            // Skip(1) drops the first cell, and the next four are compared: name, standard
            // minutes, learned minutes and the bar cell with its percentage, e.g. 10 of 20 minutes
            // shows as 50%. The learner with more minutes is expected first.
            Assert.Equal(new[] { name + "\t20\t10\t||||||||||50%", name + "\t20\t5\t||||||||||20%" },
                Rows(page, "gvAchievement").Select(r => string.Join("\t", r.Split('\t').Skip(1).Take(4))));
        }

        /// <summary>The monthly report's row for this month on its first view (the root organisation, this year): the cells.</summary>
        private static string[] ThisMonth(Site site)
        {
            // Picks the row whose first cell is the current month number without a leading zero,
            // e.g. 7 for July; Single fails if the page shows that month zero times or twice.
            return Rows(site.GetText("Repoort/OrgStudyMonth.aspx"), "gvOrg").Select(r => r.Split('\t')).Single(c => c[0] == DateTime.Now.Month.ToString());
        }

        [Fact]
        public void TheMonthlyReportAddsANewLearnerAndTheirMinutesToThisMonth()
        {
            Site site = Site.SignedIn();
            int course = NewCourse(Unique("课程"), 0, 30);
            string first = NewUser(Unique("学")), second = NewUser(Unique("学"));
            Beat(first, course, 1);
            // The snapshot is taken after the first learner already has minutes this month, so the
            // row exists before the second learner is added.
            string[] before = ThisMonth(site);

            Beat(second, course, 3);
            string[] after = ThisMonth(site);
            // Cell 1 must not change, cell 2 must grow by the one new learner, and cell 4 by three
            // beats of five minutes, i.e. 15.
            Assert.Equal(new[] { before[1], (int.Parse(before[2]) + 1).ToString(), (int.Parse(before[4]) + 15).ToString() }, new[] { after[1], after[2], after[4] });
        }

        [Fact]
        public void TheUnitsReportCountsEachUnitsUsers()
        {
            string unit = Unique("单位");
            string[] made = NewUnitWithTwoUsers(unit);
            // Selects the type id in ddlTree with ddlTree as the postback target; the new unit's
            // row must then count both of its users in the next two cells.
            string page = Post(Site.SignedIn(), "Repoort/OrgUser.aspx", new Dictionary<string, string> { { "ddlTree", made[1] } }, "ddlTree");
            Assert.Equal(new[] { "2", "2" }, Rows(page, "gvOrg").Select(r => r.Split('\t')).Single(c => c[0] == unit).Skip(1).Take(2));
        }

        /// <summary>A new user rates the course on its learning page.</summary>
        private static void Rate(int course, int degree)
        {
            string user = NewUser(Unique("评"));
            Site site = Site.SignedInAs(user, "u" + user, "学员" + user);
            string url = "Learn/LearnCourse.aspx?Id=" + course + "&type=1&pid=" + course;
            // Posts the rating list's value together with its OK button and requires the page's
            // confirmation message in the reply.
            Assert.Contains("添加评价成功", Text(site.PostBack(url, site.GetText(url), new Dictionary<string, string> { { "SatisfactionDegree$rblfos", degree.ToString() }, { "SatisfactionDegree$btnOk", "评价" } })));
        }

        /// <summary>A course of a new course type (the ranking lists courses with their type's name).</summary>
        private static int NewTypedCourse(string name, string type)
        {
            // Course minutes are fixed at 30, which appears in the ranking row.
            return NewCourse(name, SqlHelper.Insert("INSERT INTO CourseType (Name) VALUES (@n)", SqlHelper.P("@n", type)), 30);
        }

        /// <summary>The course's row of the ranking for the dates given, read page by page.</summary>
        private static string Ranked(string name, string start, string end)
        {
            const string url = "Repoort/CourseDegree.aspx";
            Site site = Site.SignedIn();
            Dictionary<string, string> dates = new Dictionary<string, string> { { "txtStartDate", start }, { "txtEndDate", end } };
            string page = Text(site.PostBack(url, site.GetText(url), new Dictionary<string, string>(dates) { { "btnSearch", "查询" } }));
            // Walks the pager from page 2 upward until the course's row appears. Each step first
            // asserts that a link to that page exists, so a course that never appears fails the
            // test instead of looping forever.
            for (int next = 2; !Rows(page, "gvCourse").Any(r => r.StartsWith(name + "\t")); next++)
            {
                Assert.Contains(">" + next + "</a>", page);
                // Each page postback starts from the previous page's HTML and repeats the dates,
                // so the date filter carries across pages.
                page = Text(site.PostBack(url, page, new Dictionary<string, string>(dates) { { "__EVENTARGUMENT", next.ToString() } }, "myAspNetPager"));
            }
            return Rows(page, "gvCourse").Single(r => r.StartsWith(name + "\t"));
        }

        [Fact]
        public void TheCourseRankingShowsTheSumOfTheCoursesRatings()
        {
            string name = Unique("课程"), type = Unique("类别");
            int course = NewTypedCourse(name, type);
            Rate(course, 5);
            Rate(course, 3);
            // Expected cells are name, type name, 30 minutes, 2 ratings, and 5 + 3 = 8 as their
            // sum; with both dates empty, the two ratings made just now are counted.
            Assert.Equal(name + "\t" + type + "\t30\t2\t8", Ranked(name, "", ""));
        }

        [Fact]
        public void RatingsCountOnlyWithinTheDatesGivenBothDaysIncluded()
        {
            string name = Unique("课程");
            Rate(NewTypedCourse(name, Unique("类别")), 4);
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            // From today to today includes the rating made now; with no start and yesterday as the
            // end, it falls outside the range, so the sum is 0 while the course's row is still
            // listed.
            Assert.EndsWith("\t4", Ranked(name, today, today));
            Assert.EndsWith("\t0", Ranked(name, "", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd")));
        }

        private static void AddLearnTime(string user, int minutes, string written = "NOW()")
        {
            // written is spliced into the SQL as an expression and defaults to the database's
            // current time; ModuleID and CourseID are 0, so the minutes are tied to no course.
            SqlHelper.Execute("INSERT INTO LearnTime (UserID, Module, ModuleID, CourseID, TotalTime, LastWriteTime) VALUES (@u, 1, 0, 0, @t, " + written + ")",
                SqlHelper.P("@u", user), SqlHelper.P("@t", minutes));
        }

        [Fact]
        public void TheLearningTimeRankingAndItsChartPutTheLearnerWithMostMinutesFirst()
        {
            string login = Unique("学");
            string user = NewUser(login);
            // One minute above every user's current total, so this learner is expected at the head
            // of both grids and the chart.
            int minutes = AboveTop("LearnTime", "TotalTime");
            AddLearnTime(user, minutes);

            Site site = Site.SignedIn();
            string page = site.GetText("Repoort/LearnTimeLFRM.aspx");
            Assert.Equal("\t" + login + "\t" + minutes, Rows(page, "gvTotal")[0]);
            Assert.Equal("\t" + login + "\t" + minutes, Rows(page, "gvAchievement")[0]);
            // A chart row holds rank 1, the minutes, then the user id and the minutes followed by
            // the minute unit, with one or more spaces before each.
            Assert.Matches("<tr><td>1</td><td>" + minutes + "</td><td> +" + user + " +" + minutes + "分</td></tr>", site.GetText("AjaxChart/TopLearnTimeUser.aspx"));

            // a learner the authority server does not know keeps his id in both rankings
            string unknown = (int.Parse(user) + 100000).ToString();
            // minutes + 1 puts this row above the learner just added.
            AddLearnTime(unknown, minutes + 1);
            page = site.GetText("Repoort/LearnTimeLFRM.aspx");
            Assert.Equal("\t" + unknown + "\t" + (minutes + 1), Rows(page, "gvAchievement")[0]);
            Assert.Equal("\t" + unknown + "\t" + (minutes + 1), Rows(page, "gvTotal")[0]);
        }

        [Fact]
        public void TheChartShowsTheFiveLearnersWithMostMinutesMostFirst()
        {
            List<string> users = new List<string>();
            for (int i = 0; i < 6; i++)
            {
                users.Add(NewUser(Unique("学")));
                // Each new user gets one more than the current top, so the totals rise with each
                // pass and the last user added has the most.
                AddLearnTime(users[i], AboveTop("LearnTime", "TotalTime"));
            }
            string chart = Site.SignedIn().GetText("AjaxChart/TopLearnTimeUser.aspx");
            // Reversing the list puts the most minutes first; only five of the six are expected,
            // so the first user added is left off the chart.
            Assert.Equal(Enumerable.Reverse(users).Take(5), Regex.Matches(chart, "<td> +([0-9]+) +[0-9]+分</td>").Cast<Match>().Select(m => m.Groups[1].Value));
        }

        [Fact]
        public void LearningWrittenOverAMonthAgoCountsInTheTotalButNotInTheRecentRanking()
        {
            string login = Unique("学");
            // Backdated by two months but above every total, so it must head the all-time grid
            // while the recent grid must not list it at all.
            AddLearnTime(NewUser(login), AboveTop("LearnTime", "TotalTime"), "NOW() - INTERVAL 2 MONTH");
            string page = Site.SignedIn().GetText("Repoort/LearnTimeLFRM.aspx");
            Assert.Contains("\t" + login + "\t", Rows(page, "gvTotal")[0]);
            Assert.DoesNotContain(Rows(page, "gvAchievement"), r => r.Contains(login));
        }

        [Fact]
        public void TheAbilityAndPointsRankingsPutTheUserWithMostFirst()
        {
            string login = Unique("榜");
            string user = NewUser(login);
            // the SUM of a condition counts the rows that meet it
            int abilities = AboveTop("AbilityAchieve", "State=1 AND Deleted=0");
            // One achieved ability per count, each with its own new Ability row, so this user's
            // count is one above every other user's.
            for (int i = 0; i < abilities; i++)
            {
                int ability = SqlHelper.Insert("INSERT INTO Ability (Name, States) VALUES (@n, 1)", SqlHelper.P("@n", Unique("能力")));
                SqlHelper.Execute("INSERT INTO AbilityAchieve (UserID, AbilityID, State) VALUES (@u, @a, 1)", SqlHelper.P("@u", user), SqlHelper.P("@a", ability));
            }
            // Points are summed per user as well, so a single row holding the top-plus-one value
            // is enough.
            int points = AboveTop("Points", "Point");
            SqlHelper.Execute("INSERT INTO Points (UserID, Point) VALUES (@u, @p)", SqlHelper.P("@u", user), SqlHelper.P("@p", points));

            Site site = Site.SignedIn();
            // Each ranking's first row is an empty cell, the login and the count.
            Assert.Equal("\t" + login + "\t" + abilities, Rows(site.GetText("Repoort/MostAbilityLFRM.aspx"), "gvAchievement")[0]);
            Assert.Equal("\t" + login + "\t" + points, Rows(site.GetText("Repoort/MostKnowLedgeLFRM.aspx"), "gvAchievement")[0]);
        }
    }
}
