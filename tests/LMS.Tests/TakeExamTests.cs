/*
 * Integration tests that seed courses, questions and exam settings straight into the database
 * through SqlHelper. They then drive the exam pages over HTTP as the signed-in admin, checking
 * both the rendered pages and the rows written to UserExamMark and UserAnswer. Question,
 * CourseExam and AloneExam build the fixtures. Join posts a list row's link and returns the
 * redirect target, Start loads an exam with the list as Referer and presses start, and Post
 * submits one answer with a button. The UserExamMark and UserAnswer queries filter on Type 1 for
 * course exams, 2 for the plan exam and 4 for stand-alone exams.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using LMS.DAL;
using Xunit;

namespace LMS.Tests
{
    /// <summary>Learners take course exams (AddExamLFRM -> OnLineExam) and stand-alone exams (JoinAloneExamLFRM -> OnLineExamAlone).</summary>
    public class TakeExamTests
    {
        /// <summary>
        /// A static constructor runs UseSiteConfig once, before the first test of the class creates
        /// an instance.
        /// </summary>
        static TakeExamTests() { Site.UseSiteConfig(); }

        /// <summary>A single-choice question of the course with options 甲 乙 丙 丁, answer B.</summary>
        private static int Question(int courseId)
        {
            // Type 1 with answer 'B' makes a single-choice question whose correct option is the
            // second one inserted below. NewName gives unique text, so a test can find the drawn
            // question in a page, as the 题 plus hex match in the plan test does.
            int id = SqlHelper.Insert("INSERT INTO ExamQuestion (CourseID, Type, Question, Answer, Difficulty, State, CreateTime) VALUES (@c, 1, @q, 'B', 1, 1, NOW())",
                SqlHelper.P("@c", courseId), SqlHelper.P("@q", ExamData.NewName("题")));
            // The options go in as 甲 乙 丙 丁. In the tests, posting rbtnB earns the marks and rbtnA
            // earns none.
            foreach (string o in new[] { "甲", "乙", "丙", "丁" })
            {
                // ThemaID ties each option to the question id returned by the insert above.
                SqlHelper.Execute("INSERT INTO ExamOptions (ThemaID, Content, OptionType) VALUES (@t, @o, 1)", SqlHelper.P("@t", id), SqlHelper.P("@o", o));
            }
            return id;
        }

        /// <summary>An enabled course with two questions, approved for the admin, and its exam of two easy single-choice questions; returns {courseId, examId}.</summary>
        private static int[] CourseExam(string name, int passMark, int isCanRetry)
        {
            int course = SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State, IsCanApply) VALUES (0, @n, 1, 1)", SqlHelper.P("@n", name));
            // Two questions are seeded so the exam's request for two single-choice questions can
            // be filled.
            Question(course);
            Question(course);
            // A row whose audit fields are already set stands for the admin's application to the
            // course being approved.
            SqlHelper.Execute("INSERT INTO ApplyCourse (ApplierID, ApplyCourseID, ApplyTime, AuditID, AuditTime) VALUES (@u, @c, NOW(), 1, NOW())", SqlHelper.P("@u", Site.AdminId), SqlHelper.P("@c", course));
            // RadioButtons 2 and RadioEasy 2 ask for two easy single-choice questions, which
            // matches the two seeded questions of difficulty 1.
            int exam = SqlHelper.Insert("INSERT INTO ExemOptionsSetting (CourseID, ExamTime, ExamDate, PassMark, IsCanRetry, ReExam, SetType, SetMarkType, RadioButtons, RadioEasy)"
                + " VALUES (@c, '30', 0, @p, @r, 0, 1, 1, 2, 2)", SqlHelper.P("@c", course), SqlHelper.P("@p", passMark), SqlHelper.P("@r", isCanRetry));
            // Index 0 is the course id and index 1 the exam id; the tests read them as ce[0] and
            // ce[1].
            return new[] { course, exam };
        }

        /// <summary>Clicks the row's 参加考试 link in the list; returns where it sends the learner.</summary>
        private static string Join(Site site, string list, string name)
        {
            // The list is fetched first so the postback carries its view state and can find the
            // row's link.
            string page = site.GetText(list);
            // RowLink picks the ibtnEdit control in the gvAchievement row holding the name. The
            // empty dictionary adds no fields beyond the event target.
            HttpResponseMessage r = site.PostBack(list, page, new Dictionary<string, string>(), ExamData.RowLink(page, "gvAchievement", name, "ibtnEdit"));
            // Joining must answer with a 302. The Location is kept as sent, so the first test can
            // compare it, double ampersand included.
            Assert.Equal(System.Net.HttpStatusCode.Found, r.StatusCode);
            return r.Headers.Location.OriginalString;
        }

        /// <summary>Opens the exam as reached from the list and presses 开始考试.</summary>
        private static string Start(Site site, string list, string url)
        {
            // The Referer is set before the GET so the exam page sees a learner coming from the
            // list. The out-of-window test shows that this changes what the page renders.
            site.Referer = list;
            string page = site.GetText(url);
            // Pressing 开始考试 draws the paper; the course test then finds two UserAnswer rows before
            // any answer is given.
            return ExamData.Text(site.PostBack(url, page, new Dictionary<string, string> { { "btnStart", "开始考试" } }));
        }

        /// <summary>
        /// Post sends the chosen radio value under "opt" together with one button's name and
        /// caption, so that button's click is raised. The page passed in must be the last response
        /// so its view state matches.
        /// </summary>
        private static string Post(Site site, string url, string page, string button, string text, string answer)
        {
            return ExamData.Text(site.PostBack(url, page, new Dictionary<string, string> { { "opt", answer }, { button, text } }));
        }

        [Fact]
        public void CourseExamWithUniformMarksIsDrawnAnsweredAndMarked()
        {
            // Unlike the other tests, this one signs in with an argument and creates the exam
            // setting through the AddExamSet page rather than with CourseExam.
            Site site = Site.SignedIn("ExemOptionsSettingSEE");
            string name = ExamData.NewName("课程考试");
            // The setting is made on AddExamSet with uniform marks (统一设置: each question 100/count), pass mark 60.
            int course = SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State, IsCanApply) VALUES (0, @n, 1, 1)", SqlHelper.P("@n", name));
            Question(course);
            Question(course);
            SqlHelper.Execute("INSERT INTO ApplyCourse (ApplierID, ApplyCourseID, ApplyTime, AuditID, AuditTime) VALUES (@u, @c, NOW(), 1, NOW())", SqlHelper.P("@u", Site.AdminId), SqlHelper.P("@c", course));
            // Two easy single-choice questions are saved and the page must report 新增成功.
            Assert.Contains("新增成功", QuestionBankTests.SaveSetting(site, "Exam/AddExamSet.aspx?courseid=" + course,
                new Dictionary<string, string> { { "txtRadioEasy", "2" }, { "txtRadioButtons", "2" } }, null, "0"));
            // The page created the setting, so its ExamID is read back by course and paired with
            // the course id, just as CourseExam returns them.
            int[] ce = { course, SqlHelper.Count("SELECT ExamID FROM ExemOptionsSetting WHERE CourseID=@c", SqlHelper.P("@c", course)) };
            string url = Join(site, "Exam/AddExamLFRM.aspx", name);
            Assert.Equal("/Exam/OnLineExam.aspx?ExamID=" + ce[1] + "&&CourseID=" + ce[0], url);
            // The link came back with a double ampersand; later requests use the usual single one.
            url = "Exam/OnLineExam.aspx?ExamID=" + ce[1] + "&CourseID=" + ce[0];
            // Opened by its address, from no page, the exam opens too.
            Assert.Contains("开始考试", site.GetText(url));

            string page = Start(site, "Exam/AddExamLFRM.aspx", url);
            Assert.Contains("考试题型：单选题。", page);
            // Starting alone writes one Type 1 answer row for each of the two drawn questions of
            // this course.
            Assert.Equal(2, SqlHelper.Count("SELECT COUNT(*) FROM UserAnswer a INNER JOIN ExamQuestion q ON q.ThemaID=a.ThemaID WHERE a.ExamNameID=@e AND a.Type=1 AND a.UserID=@u AND q.CourseID=@c",
                SqlHelper.P("@e", ce[1]), SqlHelper.P("@u", Site.AdminId), SqlHelper.P("@c", ce[0])));
            // The first question is answered correctly with B and the second wrongly with A.
            // Uniform marks give each 100/2 = 50, so the score is 50.
            page = Post(site, url, page, "btnNext", "下一题", "rbtnB");
            page = Post(site, url, page, "btnEnd", "交卷", "rbtnA");
            Assert.Contains("<font color='red' size='5px'>50</font>", page);

            // The row reads ExamMark 50, IsPass 2 and IsCurrentFinish 1. 50 is below the pass mark
            // of 60; the other tests store IsPass 1 for 100 and 2 for 0.
            Assert.Equal("50,2,1", (string)SqlHelper.Scalar("SELECT CONCAT(ExamMark, ',', IsPass, ',', IsCurrentFinish) FROM UserExamMark WHERE ExamID=@e AND Type=1 AND UserID=@u",
                SqlHelper.P("@e", ce[1]), SqlHelper.P("@u", Site.AdminId)));
            // Both given answers are stored, and the sort puts them as A,B.
            Assert.Equal("A,B", (string)SqlHelper.Scalar("SELECT GROUP_CONCAT(Answer ORDER BY Answer) FROM UserAnswer WHERE ExamNameID=@e AND Type=1 AND UserID=@u",
                SqlHelper.P("@e", ce[1]), SqlHelper.P("@u", Site.AdminId)));
            // The tempered pattern ((?!</tr>).)* stops at a row end, so the name, the 50 and 未通过
            // must all sit in the same table row.
            Assert.Matches(name + "((?!</tr>).)*>50<((?!</tr>).)*>未通过<", site.GetText("Exam/AddExamLFRM.aspx"));
        }

        [Fact]
        public void CourseExamWithoutRetakeIsRefusedTheSecondTime()
        {
            Site site = Site.SignedIn();
            string name = ExamData.NewName("课程考试");
            // IsCanRetry 2 is the setting under which this test expects a second attempt to be
            // refused.
            int[] ce = CourseExam(name, 60, 2);
            string url = "Exam/OnLineExam.aspx?ExamID=" + ce[1] + "&CourseID=" + ce[0];
            string page = Start(site, "Exam/AddExamLFRM.aspx", url);
            // Handing in on the first question with a wrong answer leaves the second unanswered,
            // so the mark is 0 and the exam is failed.
            Post(site, url, page, "btnEnd", "交卷", "rbtnA");
            Assert.Equal("0,2", (string)SqlHelper.Scalar("SELECT CONCAT(ExamMark, ',', IsPass) FROM UserExamMark WHERE ExamID=@e AND Type=1 AND UserID=@u",
                SqlHelper.P("@e", ce[1]), SqlHelper.P("@u", Site.AdminId)));

            // A second start from the list must show the refusal instead of drawing a paper.
            page = Start(site, "Exam/AddExamLFRM.aspx", url);
            Assert.Contains("本科考试只允许考一次，您已参加过考试！", page);
            Assert.DoesNotContain("考试题型", page);
        }

        [Fact]
        public void AnUnfinishedPlanExamGoesOnWithItsPaperAndOneTakenWithoutRetakesIsNotStartedAgain()
        {
            Site site = Site.SignedIn();
            string name = ExamData.NewName("计划考试");
            int course = SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State, IsCanApply) VALUES (0, @n, 1, 1)", SqlHelper.P("@n", name));
            Question(course);
            Question(course);
            // The plan exam asks for one single-choice question while the course has two, so which
            // one is drawn can vary; the test captures it from the page.
            int exam = SqlHelper.Insert("INSERT INTO PlanExamSet (ExamName, ExamTime, PassMark, IsCanRetry, ReExam, SetType, SetMarkType, RadioButtons, State)"
                + " VALUES (@n, 30, 60, 2, 0, 1, 1, 1, 1)", SqlHelper.P("@n", name));
            SqlHelper.Execute("INSERT INTO PlanExamJoinTable (ExamNameID, CourseID, RadioButtons, RadioEasy) VALUES (@e, @c, 1, 1)", SqlHelper.P("@e", exam), SqlHelper.P("@c", course));
            string url = "Exam/OnLineExamPlan.aspx?ExamID=" + exam;
            // Each start does a fresh GET, so the postback carries current view state.
            string first = ExamData.Text(site.PostBack(url, site.GetText(url), new Dictionary<string, string> { { "btnStart", "开始考试" } }));
            string again = ExamData.Text(site.PostBack(url, site.GetText(url), new Dictionary<string, string> { { "btnStart", "开始考试" } }));
            // The drawn question's text is taken from the first paper so the second start can be
            // checked to show the same one.
            string question = System.Text.RegularExpressions.Regex.Match(first, "（单选题）(题[0-9a-f]+)").Groups[1].Value;
            Assert.Contains(question, again);
            // A single Type 2 answer row proves that the second start reused the paper instead of
            // drawing again.
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM UserAnswer WHERE ExamNameID=@e AND Type=2 AND UserID=@u", SqlHelper.P("@e", exam), SqlHelper.P("@u", Site.AdminId)));

            // The answer is posted under the repeater's option list name. A is wrong, so the score
            // is 0.
            Assert.Contains("您的得分：0", ExamData.Text(site.PostBack(url, again, new Dictionary<string, string> { { "ExamPaper1$rptQuestion$ctl00$rblOption", "A" }, { "btnEnd", "交卷" } })));
            // Once handed in, the exam page refuses a retake and renders no start button.
            string closed = site.GetText(url);
            Assert.Contains("该考试不允许重复考试！您已经考过试了！", closed);
            Assert.DoesNotContain("name=\"btnStart\"", closed);
        }

        /// <summary>A stand-alone exam of one easy single-choice question from a new course, open from start to end, with the admin as candidate.</summary>
        private static int AloneExam(string name, DateTime start, DateTime end)
        {
            int course = SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State, IsCanApply) VALUES (0, @n, 1, 1)", SqlHelper.P("@n", name));
            Question(course);
            int exam = SqlHelper.Insert("INSERT INTO AloneExamSet (ExamName, ExamTime, StartTime, EndTime, PassMark, IsCanRetry, ReExam, SetType, SetMarkType, RadioButtons, state)"
                + " VALUES (@n, 30, @s, @e, 60, 2, 0, 1, 1, 1, 1)", SqlHelper.P("@n", name), SqlHelper.P("@s", start), SqlHelper.P("@e", end));
            SqlHelper.Execute("INSERT INTO AloneExamSetJoinTable (ExamNameID, CourseID, RadioButtons, RadioEasy) VALUES (@e, @c, 1, 1)", SqlHelper.P("@e", exam), SqlHelper.P("@c", course));
            SqlHelper.Execute("INSERT INTO AloneExamUsers (ExamID, UserID) VALUES (@e, @u)", SqlHelper.P("@e", exam), SqlHelper.P("@u", Site.AdminId));
            return exam;
        }

        [Fact]
        public void AloneExamIsTakenWithinItsWindow()
        {
            Site site = Site.SignedIn();
            string name = ExamData.NewName("单独考试");
            // The window runs from an hour ago to an hour ahead, so the exam is open now.
            int exam = AloneExam(name, DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1));
            Assert.Equal("/Exam/OnLineExamAlone.aspx?ExamID=" + exam, Join(site, "Exam/JoinAloneExamLFRM.aspx", name));
            string url = "Exam/OnLineExamAlone.aspx?ExamID=" + exam;
            string page = Start(site, "Exam/JoinAloneExamLFRM.aspx", url);
            Assert.Contains("考试题型：单选题。", page);
            // The page's timer adds its seconds to the taker's row; another user's call with the same query adds nothing to it.
            string beat = "Exam/SaveUseTime.aspx?userid=" + Site.AdminId + "&examid=" + exam + "&passtime=10";
            site.GetText(beat);
            Site.SignedInAs("70003", "l", "学员").GetText(beat);
            Assert.Equal(10, SqlHelper.Count("SELECT UseTime FROM UserExamMark WHERE ExamID=@e AND Type=4 AND UserID=@u", SqlHelper.P("@e", exam), SqlHelper.P("@u", Site.AdminId)));
            // The one question is answered with the correct B, so the score is 100 and the row
            // reads IsPass 1.
            page = Post(site, url, page, "btnEnd", "交卷", "rbtnB");
            Assert.Contains("<font color='red' size='5px'>100</font>", page);
            Assert.Equal("100,1", (string)SqlHelper.Scalar("SELECT CONCAT(ExamMark, ',', IsPass) FROM UserExamMark WHERE ExamID=@e AND Type=4 AND UserID=@u",
                SqlHelper.P("@e", exam), SqlHelper.P("@u", Site.AdminId)));
            // The name, the 100 and 通过 must appear in the same row of the list.
            Assert.Matches(name + "((?!</tr>).)*>100<((?!</tr>).)*>通过<", site.GetText("Exam/JoinAloneExamLFRM.aspx"));
        }

        [Fact]
        public void AloneExamOutsideItsWindowIsRefused()
        {
            Site site = Site.SignedIn();
            string name = ExamData.NewName("单独考试");
            // The window closed yesterday, so joining from the list must be refused rather than
            // redirected.
            int exam = AloneExam(name, DateTime.Now.AddDays(-2), DateTime.Now.AddDays(-1));
            string list = site.GetText("Exam/JoinAloneExamLFRM.aspx");
            HttpResponseMessage r = site.PostBack("Exam/JoinAloneExamLFRM.aspx", list, new Dictionary<string, string>(), ExamData.RowLink(list, "gvAchievement", name, "ibtnEdit"));
            Assert.Contains("非考试时间，不能参加考试！", ExamData.Text(r));

            // The exam page shows the timing message whether it is opened directly or reached from
            // the list.
            Assert.Contains("对不起！考试时间为", site.GetText("Exam/OnLineExamAlone.aspx?ExamID=" + exam));
            site.Referer = "Exam/JoinAloneExamLFRM.aspx";
            string page = site.GetText("Exam/OnLineExamAlone.aspx?ExamID=" + exam);
            Assert.Contains("对不起！考试时间为", page);
            // From the list, the start button is still rendered but carries the disabled
            // attribute.
            Assert.Matches("name=\"btnStart\"[^>]*disabled", page);
        }
    }
}
