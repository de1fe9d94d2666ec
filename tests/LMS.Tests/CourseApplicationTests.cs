/*
 * Drives the course-application pages over HTTP through Site and checks the database with
 * SqlHelper. Each test makes its own uniquely named course and applies for it as the signed-in
 * learner. It then acts as administrator, in the same session, on the approval list or on the
 * application's details page. Every postback is built from the HTML of the previous answer, so the
 * helpers return page text that the next step posts back from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using LMS.DAL;
using Xunit;

namespace LMS.Tests
{
    /// <summary>A learner applies for a course (xxksp=1: it waits for approval); an administrator approves or rejects it.</summary>
    public class CourseApplicationTests
    {
        static CourseApplicationTests() { Site.UseSiteConfig(); }

        private const string ApplyList = "Course/ApplyCourseLFRM.aspx";
        private const string Approval = "Course/ApprovalCourse.aspx";

        private static string NewCourse()
        {
            // Eight hex digits of a fresh Guid make the name unique, so searches by name and the
            // Contains checks on it see only this course.
            string name = "申" + Guid.NewGuid().ToString("N").Substring(0, 8);
            SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State, IsCanApply) VALUES (0, @n, 1, 1)", SqlHelper.P("@n", name));
            return name;
        }

        private static string Row(string html, string grid, string text)
        {
            // Takes the first table row whose HTML holds the text and returns the grid's control
            // prefix from it: a row containing gvCourse$ctl03$ibtnEdit gives gvCourse$ctl03, to
            // which callers append a control name. First throws when no row holds the text.
            Match row = Regex.Matches(html, "<tr.*?</tr>", RegexOptions.Singleline).Cast<Match>().First(m => m.Value.Contains(text));
            return Regex.Match(row.Value, grid + "\\$ctl\\d+").Value;
        }

        private static string Text(System.Net.Http.HttpResponseMessage r)
        {
            return r.Content.ReadAsStringAsync().Result;
        }

        /// <summary>The learner's course list searched for the name, then with "all" or "my courses" chosen.</summary>
        private static string Courses(Site site, string name, bool mine)
        {
            string page = site.GetText(ApplyList);
            page = Text(site.PostBack(ApplyList, page, new Dictionary<string, string> { { "txtCourseName", name }, { "btnSelect", "查询" } }));
            // For "my courses" the radio is posted as the postback's source, on the page the
            // search returned rather than on a fresh list.
            return mine ? Text(site.PostBack(ApplyList, page, new Dictionary<string, string> { { "range", "rdbMy" } }, "rdbMy")) : page;
        }

        private static string Apply(Site site, string name, string reason)
        {
            string courseId = SqlHelper.Scalar("SELECT CourseID FROM Course WHERE Name=@n", SqlHelper.P("@n", name)).ToString();
            string list = Courses(site, name, false);
            // The row's edit button answers with a showEdit script for the course's id. The test
            // then opens the form that script would open, passing the course id as planid.
            Assert.Contains("showEdit(" + courseId + ")", Text(site.PostBack(ApplyList, list, new Dictionary<string, string>(), Row(list, "gvCourse", name) + "$ibtnEdit")));
            string form = site.GetText("Course/ApplyCourseEFRM.aspx?planid=" + courseId);
            return Text(site.PostBack("Course/ApplyCourseEFRM.aspx?planid=" + courseId, form,
                new Dictionary<string, string> { { "txtApplyCourseAetiology", reason }, { "btnYes", "提交申请" } }));
        }

        /// <summary>The approval list searched for the course name, every state shown.</summary>
        private static string Applications(Site site, string name)
        {
            string page = site.GetText(Approval);
            return Text(site.PostBack(Approval, page, new Dictionary<string, string> { { "ddlState", "-1" }, { "txtName", name }, { "btnSearch", "查询" } }));
        }

        [Fact]
        public void AnApprovedApplicationPutsTheCourseAmongTheLearnersCourses()
        {
            string name = NewCourse();
            Site site = Site.SignedIn("ApprovalCourseSEE");
            Assert.Contains("申请成功", Apply(site, name, "工作需要"));

            // While the application waits, the course name appears in neither the full list nor
            // the learner's own list.
            Assert.DoesNotContain(name + "</span>", Courses(site, name, false));
            Assert.DoesNotContain(name + "</span>", Courses(site, name, true));
            string approval = Applications(site, name);
            // The approval row shows the name, the applicant, the reason, a time cell and the
            // state 未审核 as adjacent cells.
            Assert.Matches(name + "</td><td><span[^>]*>张三</span></td><td>工作需要</td><td>[^<]*</td><td>未审核</td>", approval);

            // The same state and name filter is posted with the approve button, so the grid is
            // rebuilt with the rows the prefix was taken from.
            site.PostBack(Approval, approval, new Dictionary<string, string> { { "ddlState", "-1" }, { "txtName", name } }, Row(approval, "gvApplyCourse", name) + "$lbtnYes");
            Assert.Contains("<td>通过</td>", Applications(site, name));
            string mine = Courses(site, name, true);
            Assert.Contains(name + "</span>", mine);
            Assert.Contains("您已申请,通过审核", mine);
        }

        [Fact]
        public void ARejectedApplicationIsNotAmongTheLearnersCoursesAndTheLearnerMayApplyAgain()
        {
            string name = NewCourse();
            Site site = Site.SignedIn("ApprovalCourseSEE");
            Apply(site, name, "第一次");
            string approval = Applications(site, name);
            // The reject button answers with a page holding the cause field. Pressing 确定 on that
            // page, with a cause filled in, completes the rejection.
            string refusing = Text(site.PostBack(Approval, approval, new Dictionary<string, string> { { "ddlState", "-1" }, { "txtName", name } }, Row(approval, "gvApplyCourse", name) + "$lbtnNo"));
            site.PostBack(Approval, refusing, new Dictionary<string, string> { { "ddlState", "-1" }, { "txtName", name }, { "txtCause", "名额已满" }, { "btnEnter", "确定" } });

            // Scalar takes the one ApplyCourse row for the course. The same id is used again after
            // the second application.
            int id = Convert.ToInt32(SqlHelper.Scalar("SELECT a.ID FROM ApplyCourse a JOIN Course c ON c.CourseID=a.ApplyCourseID WHERE c.Name=@n", SqlHelper.P("@n", name)));
            string info = site.GetText("Course/lkCourseInfo.aspx?id=" + id);
            Assert.Contains("<span id=\"lblZT\">未通过</span>", info);
            Assert.Contains("<span id=\"lblNYY\">名额已满</span>", info);
            // A rejected course drops out of the learner's own courses but shows again in the full
            // list, where it may be applied for once more.
            Assert.DoesNotContain(name + "</span>", Courses(site, name, true));
            Assert.Contains(name + "</span>", Courses(site, name, false));

            // applying again reopens the same application, which the administrator then approves from its details page
            Apply(site, name, "第二次");
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM ApplyCourse a JOIN Course c ON c.CourseID=a.ApplyCourseID WHERE c.Name=@n AND a.AuditID=0", SqlHelper.P("@n", name)));
            info = site.GetText("Course/lkCourseInfo.aspx?id=" + id);
            Assert.Contains("<span id=\"lblYY\">第二次</span>", info);
            site.PostBack("Course/lkCourseInfo.aspx?id=" + id, info, new Dictionary<string, string> { { "btnYes", "通过" } });
            Assert.Contains(name + "</span>", Courses(site, name, true));
        }

        [Fact]
        public void ApprovalNeedsItsRight()
        {
            // Location is read from the first answer, so the test checks the redirect to
            // Err_NoRight.aspx rather than following it.
            Assert.EndsWith("/Err_NoRight.aspx", Site.SignedIn("CourseSEE").Get(Approval).Headers.Location.ToString());
        }
    }
}
