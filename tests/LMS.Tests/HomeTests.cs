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
        static HomeTests() { Site.UseSiteConfig(); }

        private static string NewUserId()
        {
            return new Random().Next(100000000, 999999999).ToString();
        }

        private static int Label(string html, string id)
        {
            return int.Parse(Regex.Match(html, "<span id=\"" + id + "\">([0-9]+)</span>").Groups[1].Value);
        }

        /// <summary>The points of resourceMIntro's file-type pie: one per file type.</summary>
        private static int FileTypes(string html)
        {
            string chart = Regex.Match(html, "<div id=\"ChartFileType\">(.*?)</div>", RegexOptions.Singleline).Groups[1].Value;
            return Regex.Matches(chart, "<tr><td>").Count;
        }

        private static int RemindCount(Site site)
        {
            return int.Parse(site.GetText("remindAjax.aspx").Trim());
        }

        private static void AddMessage(string recId, int comefrom, string title, string url2)
        {
            SqlHelper.Execute("INSERT INTO SMessage (SenderID, RecID, Comefrom, Title, Contents, URL2, ReadState, SMSState) VALUES ('sys', @r, @c, @t, '请尽快学习', @u, 0, '0')",
                SqlHelper.P("@r", recId), SqlHelper.P("@c", comefrom), SqlHelper.P("@t", title), SqlHelper.P("@u", url2));
        }

        [Fact]
        public void AnUnreadLicenceUrgeRaisesTheReminderCountShowsOnThePanelAndMakesItBusy()
        {
            string user = NewUserId();
            Site site = Site.SignedInAs(user, "u" + user, "学员" + user, "ApprovalCourseSEE", "ApprovalLicenseSEE", "ApprovalPlanSEE");
            int before = RemindCount(site);
            Assert.Equal(HttpStatusCode.OK, site.Get("remind.aspx?ajax=1").StatusCode);

            string licence = "执照" + Guid.NewGuid().ToString("N").Substring(0, 8);
            AddMessage(user, 1, licence, null);

            Assert.Equal(before + 1, RemindCount(site));
            HttpResponseMessage busy = site.Get("remind.aspx?ajax=1");
            Assert.Equal(HttpStatusCode.Found, busy.StatusCode);
            Assert.EndsWith("/busy.aspx", busy.Headers.Location.ToString());
            Assert.Contains(licence + "：请尽快学习", site.GetText("remind.aspx"));
        }

        [Fact]
        public void AnExamNoticeCountsForItsRecipientsFromTenDaysBeforeTheExam()
        {
            string user = NewUserId();
            Site site = Site.SignedInAs(user, "u" + user, "学员" + user);
            int before = RemindCount(site);
            string soon = "考试" + Guid.NewGuid().ToString("N").Substring(0, 8), later = "考试" + Guid.NewGuid().ToString("N").Substring(0, 8);
            AddMessage("1," + user, 4, soon, DateTime.Now.AddDays(10).ToString("yyyy-MM-dd HH:mm"));
            AddMessage(user, 4, later, DateTime.Now.AddDays(11).ToString("yyyy-MM-dd HH:mm"));
            AddMessage("1", 4, "考试" + Guid.NewGuid().ToString("N").Substring(0, 8), DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm"));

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
            AddMessage(user, 3, title, "77");
            int before = RemindCount(site);

            string page = site.GetText("remind.aspx?id=1");
            string target = Regex.Match(page, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">" + title).Groups[1].Value;
            HttpResponseMessage r = site.PostBack("remind.aspx?id=1", page, new Dictionary<string, string>(), target);
            Assert.Equal(HttpStatusCode.Found, r.StatusCode);
            Assert.EndsWith("/Knowledge/QuestionInfo.aspx?id=77&source=ql", r.Headers.Location.ToString());
            Assert.Equal(before - 1, RemindCount(site));
            Assert.DoesNotContain(title, site.GetText("remind.aspx?id=1"));

            // Opened without ?id (a pop-up outside the frames) the notice goes through index.aspx.
            title = "问题" + Guid.NewGuid().ToString("N").Substring(0, 8);
            AddMessage(user, 3, title, "78");
            page = site.GetText("remind.aspx");
            target = Regex.Match(page, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">" + title).Groups[1].Value;
            r = site.PostBack("remind.aspx", page, new Dictionary<string, string>(), target);
            Assert.EndsWith("/index.aspx?comid=3&id=78", r.Headers.Location.ToString());
        }

        [Fact]
        public void AdminHomePagesCountAPendingCourseApplicationAndANewCourse()
        {
            Site site = Site.SignedIn();
            string home = site.GetText("adminframe_new.aspx"), old = site.GetText("adminframe.aspx"), resources = site.GetText("resourceMIntro.aspx");

            string fileType = "t" + Guid.NewGuid().ToString("N").Substring(0, 6);
            int course = SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State, IsCanApply) VALUES (1, @n, 1, 1)", SqlHelper.P("@n", "课程" + fileType));
            SqlHelper.Execute("INSERT INTO ApplyCourse (ApplierID, ApplyCourseID, ApplyTime, AuditID) VALUES ('1', @c, NOW(), 0)", SqlHelper.P("@c", course));
            SqlHelper.Execute("INSERT INTO CourseAdjunct (CourseID, FileType, FileName, FilePath) VALUES (@c, @t, 'a', 'a')", SqlHelper.P("@c", course), SqlHelper.P("@t", fileType));

            string home2 = site.GetText("adminframe_new.aspx");
            Assert.Equal(Label(home, "lblApplyCouse") + 1, Label(home2, "lblApplyCouse"));
            Assert.Equal(Label(home, "lblAllCourse") + 1, Label(home2, "lblAllCourse"));
            Assert.Equal(Label(home, "lblAddCourse") + 1, Label(home2, "lblAddCourse"));
            Assert.Equal(Label(old, "lblFive") + 1, Label(site.GetText("adminframe.aspx"), "lblFive"));
            string resources2 = site.GetText("resourceMIntro.aspx");
            Assert.Equal(Label(resources, "lblAllCourse") + 1, Label(resources2, "lblAllCourse"));
            Assert.Equal(FileTypes(resources) + 1, FileTypes(resources2));
        }

        [Fact]
        public void ExamIntroCountsStandAloneExamsByHowTheirPapersAreMade()
        {
            Site site = Site.SignedIn();
            string page = site.GetText("ExamMIntro.aspx");
            int unified = int.Parse(Regex.Match(page, "<td>统一 ([0-9]+)</td>").Groups[1].Value);

            SqlHelper.Execute("INSERT INTO AloneExamSet (ExamName, StartTime, EndTime, SetType, state) VALUES (@n, NOW(), NOW(), 2, 0)",
                SqlHelper.P("@n", "单独" + Guid.NewGuid().ToString("N").Substring(0, 8)));

            string page2 = site.GetText("ExamMIntro.aspx");
            Assert.Equal(Label(page, "lblAloneExam") + 1, Label(page2, "lblAloneExam"));
            Assert.Contains("<td>统一 " + (unified + 1) + "</td>", page2);
        }

        [Fact]
        public void ErrLogListsTheLogFilesOfTheLastYear()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../web/ErrLog");
            string recent = Guid.NewGuid().ToString("N") + ".log", old = Guid.NewGuid().ToString("N") + ".log";
            File.WriteAllText(Path.Combine(folder, recent), "错误");
            File.WriteAllText(Path.Combine(folder, old), "错误");
            File.SetLastWriteTime(Path.Combine(folder, old), DateTime.Now.AddYears(-1).AddDays(-2));
            try
            {
                string page = Site.SignedIn().GetText("ErrLog.aspx");
                Assert.Contains("href=\"ErrLog/" + recent + "\"", page);
                Assert.DoesNotContain(old, page);
            }
            finally
            {
                File.Delete(Path.Combine(folder, recent));
                File.Delete(Path.Combine(folder, old));
            }
        }
    }
}
