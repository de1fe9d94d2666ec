/*
 * These tests sign in as a learner or an admin, seed courses, licences, abilities, exams and
 * learning time directly with SQL, and then check the learner pages. Covered pages are the ability
 * exam list, practice, the wrong-answer view and two fixed test pages. Learner creates a unit
 * whose id is also used as the learner's post, and Ability links a licence for that post to an
 * ability and its courses. Only exams and courses reached through that chain are expected in the
 * learner's lists. Click posts back the edit link of a named row in the gvAchievement grid, and
 * most tests judge the result by its redirect Location or by the page text.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.RegularExpressions;
using LMS.DAL;
using Xunit;

namespace LMS.Tests
{
    /// <summary>
    /// Learners' ability exams (JoinAbleExamLFRM), practice (ExerciseInToLFRM -> OnLineExerciseAbleLFRM), the wrong answers of the
    /// last attempt (ShowWrongQuestion) and the test pages ExamText and test.
    /// </summary>
    public class PracticeExamTests
    {
        /// <summary>
        /// Loads the site configuration once, before any test of the class runs.
        /// </summary>
        static PracticeExamTests() { Site.UseSiteConfig(); }

        /// <summary>
        /// descrip may be null. The practice test passes a 90-character description to check
        /// truncation in the list.
        /// </summary>
        private static int Course(string name, int minutes, string descrip = null)
        {
            return SqlHelper.Insert("INSERT INTO Course (TypeID, Name, Minutes, Descrip, State) VALUES (0, @n, @m, @d, 1)",
                SqlHelper.P("@n", name), SqlHelper.P("@m", minutes), SqlHelper.P("@d", descrip));
        }

        private static int AbleExam(int courseId, string name)
        {
            return SqlHelper.Insert("INSERT INTO AbilitiesExamSet (CourseID, ExamName, ExamTime, PassMark) VALUES (@c, @n, 30, 60)", SqlHelper.P("@c", courseId), SqlHelper.P("@n", name));
        }

        /// <summary>A licence for the post (the learner's, or another), an ability it asks for with the given courses; returns {licenceId, abilityId}.</summary>
        private static int[] Ability(string post, params int[] courses)
        {
            // The licence is tied to the post, and the ability to the licence. The courses hang
            // off the ability, so this chain is what makes a course's exams visible to a learner
            // in that post.
            int licence = SqlHelper.Insert("INSERT INTO License (Name, State) VALUES (@n, 1)", SqlHelper.P("@n", ExamData.NewName("执照")));
            SqlHelper.Execute("INSERT INTO LicensePost (LicenseID, PostID) VALUES (@l, @p)", SqlHelper.P("@l", licence), SqlHelper.P("@p", post));
            int ability = SqlHelper.Insert("INSERT INTO Ability (Name, States) VALUES (@n, 1)", SqlHelper.P("@n", ExamData.NewName("能力")));
            SqlHelper.Execute("INSERT INTO LicenseAbility (LicenseID, AbilityID) VALUES (@l, @a)", SqlHelper.P("@l", licence), SqlHelper.P("@a", ability));
            foreach (int c in courses)
            {
                SqlHelper.Execute("INSERT INTO AbilityCourse (AbilityID, CourseID) VALUES (@a, @c)", SqlHelper.P("@a", ability), SqlHelper.P("@c", c));
            }
            return new[] { licence, ability };
        }

        /// <summary>A learner in a unit of his own (his post); returns {userId, unitId}.</summary>
        private static string[] Learner(out Site site)
        {
            // The unit id (made[0]) doubles as the post passed to Ability, and the signed-in user
            // is made[1]. The returned array swaps the order to {userId, unitId}.
            string[] made = Site.NewUnit(ExamData.NewName("学员"), "");
            site = Site.SignedInAs(made[1], "l" + made[1], "学员");
            return new[] { made[1], made[0] };
        }

        /// <summary>Clicks the row's link in the list; returns the answer.</summary>
        private static HttpResponseMessage Click(Site site, string list, string text)
        {
            string page = site.GetText(list);
            // The link is found by the row text, so row names must be unique, which is why every
            // name comes from NewName.
            return site.PostBack(list, page, new Dictionary<string, string>(), ExamData.RowLink(page, "gvAchievement", text, "ibtnEdit"));
        }

        [Fact]
        public void AbilityExamListShowsTheExamsOfThePostsLicencesWithTheLearnersResults()
        {
            Site site;
            string[] learner = Learner(out site);
            string taken = ExamData.NewName("能力考试"), open = ExamData.NewName("能力考试"), other = ExamData.NewName("能力考试");
            int takenCourse = Course(ExamData.NewName("课程"), 0), openCourse = Course(ExamData.NewName("课程"), 0), otherCourse = Course(ExamData.NewName("课程"), 0);
            int takenExam = AbleExam(takenCourse, taken);
            AbleExam(openCourse, open);
            AbleExam(otherCourse, other);
            // A type-3 mark of 80 with IsPass 1 makes the taken exam show as passed with 80.
            SqlHelper.Execute("INSERT INTO UserExamMark (UserID, ExamID, Type, ExamMark, ExamTime, IsPass) VALUES (@u, @e, 3, 80, NOW(), 1)",
                SqlHelper.P("@u", learner[0]), SqlHelper.P("@e", takenExam));
            int[] la = Ability(learner[1], takenCourse, openCourse);
            // A licence for a post the learner does not hold, so the exam on otherCourse must stay
            // out of the list.
            Ability("9" + Guid.NewGuid().ToString("N").Substring(0, 8), otherCourse);

            Assert.Contains("href=\"JoinAbleExamLFRM.aspx\"", site.GetText("Exam/ExamInToLFRM.aspx"));
            string list = site.GetText("Exam/JoinAbleExamLFRM.aspx");
            string ability = (string)SqlHelper.Scalar("SELECT Name FROM Ability WHERE ID=@a", SqlHelper.P("@a", la[1]));
            // Each visible row shows the ability name, the exam name, then the result: 80 and
            // passed for the taken exam, not-taken and not-passed for the open one.
            Assert.Matches(ability + "</td><td>" + taken + "</td><td>80</td><td>通过</td>", list);
            Assert.Matches(ability + "</td><td>" + open + "</td><td>未考试</td><td>未通过</td>", list);
            Assert.DoesNotContain(other, list);

            // A passed exam cannot be retaken.
            Assert.Contains("考试已通过，不能再次参加考试！", ExamData.Text(Click(site, "Exam/JoinAbleExamLFRM.aspx", taken)));
            HttpResponseMessage back = site.PostBack("Exam/JoinAbleExamLFRM.aspx", list, new Dictionary<string, string> { { "btnReturn", "返回" } });
            // The return button redirects to the entry page that links to this list.
            Assert.Equal("/Exam/ExamInToLFRM.aspx", back.Headers.Location.OriginalString);
        }

        [Fact]
        public void AbilityExamStartsOnlyWithEightyPercentOfTheCourseTimeLearnedUnderALicenceAskingForTheAbility()
        {
            Site site;
            string[] learner = Learner(out site);
            string name = ExamData.NewName("能力考试");
            int course = Course(ExamData.NewName("课程"), 50);
            int exam = AbleExam(course, name);
            int[] la = Ability(learner[1], course);
            const string list = "Exam/JoinAbleExamLFRM.aspx";
            // The course is 50 minutes long; the test name sets the bar at 80 percent, which is 40
            // minutes.
            Assert.Contains("学习时间不足，不能参加考试！", ExamData.Text(Click(site, list, name)));

            // 40 minutes logged under a different licence id (offset by 100000) do not count
            // toward this licence.
            SqlHelper.Execute("INSERT INTO LearnTime (UserID, Module, ModuleID, CourseID, TotalTime) VALUES (@u, 2, @l, @c, 40)",
                SqlHelper.P("@u", learner[0]), SqlHelper.P("@l", la[0] + 100000), SqlHelper.P("@c", course));
            Assert.Contains("学习时间不足，不能参加考试！", ExamData.Text(Click(site, list, name)));

            // 39 minutes under the right licence is still one short of 40.
            SqlHelper.Execute("INSERT INTO LearnTime (UserID, Module, ModuleID, CourseID, TotalTime) VALUES (@u, 2, @l, @c, 39)",
                SqlHelper.P("@u", learner[0]), SqlHelper.P("@l", la[0]), SqlHelper.P("@c", course));
            Assert.Contains("学习时间不足，不能参加考试！", ExamData.Text(Click(site, list, name)));

            SqlHelper.Execute("UPDATE LearnTime SET TotalTime=40 WHERE ModuleID=@l AND CourseID=@c", SqlHelper.P("@l", la[0]), SqlHelper.P("@c", course));
            HttpResponseMessage r = Click(site, list, name);
            Assert.Equal(System.Net.HttpStatusCode.Found, r.StatusCode);
            // At exactly 40 the page redirects to the ability exam, with the exam, ability and
            // course in the query string.
            Assert.Equal("/Exam/OnLineExamAble.aspx?ExamID=" + exam + "&&strAbleID=" + la[1] + "&&CourseID=" + course, r.Headers.Location.OriginalString);
        }

        [Fact]
        public void AnAbilityExamSetUpOnSetAbilityExamIsTakenAndPassingItReachesTheAbility()
        {
            Site admin = Site.SignedIn("CourseTypeSEE", "CourseSEE");
            int course = ExamData.Course(admin);
            int radio = ExamData.Question(course, 1, 1);
            // Gives the single-choice question two options, so the exam page has choices to
            // render.
            SqlHelper.Execute("INSERT INTO ExamOptions (ThemaID, Content, OptionType) VALUES (@q, '甲', 1), (@q, '乙', 1)", SqlHelper.P("@q", radio));
            // a fixed paper of the single-choice question, marked 100
            string name = ExamData.NewName("能力考试");
            // The admin's fixed paper is built by AbilityPaper from AloneExamSetTests and saved
            // with btnAdd. Its exam id is then looked up by the new name.
            Assert.Contains("新增考试设置成功", ExamData.Click(admin, "Exam/Text1.aspx", AloneExamSetTests.AbilityPaper(admin, course, name, "1", "100", "0"), "SetAbilityExam1$btnAdd"));
            int exam = SqlHelper.Count("SELECT ExamID FROM AbilitiesExamSet WHERE ExamName=@n", SqlHelper.P("@n", name));

            Site site;
            string[] learner = Learner(out site);
            int[] la = Ability(learner[1], course);
            // 30 minutes are logged under the licence; the redirect checked below shows this is
            // enough for this course.
            SqlHelper.Execute("INSERT INTO LearnTime (UserID, Module, ModuleID, CourseID, TotalTime) VALUES (@u, 2, @l, @c, 30)",
                SqlHelper.P("@u", learner[0]), SqlHelper.P("@l", la[0]), SqlHelper.P("@c", course));
            const string list = "Exam/JoinAbleExamLFRM.aspx";
            string url = Click(site, list, name).Headers.Location.OriginalString;
            Assert.Equal("/Exam/OnLineExamAble.aspx?ExamID=" + exam + "&&strAbleID=" + la[1] + "&&CourseID=" + course, url);

            site.Referer = list;
            string page = ExamData.Text(site.PostBack(url, site.GetText(url), new Dictionary<string, string> { { "btnStart", "开始考试" } }));
            Assert.Contains("（单选题）", page);
            // The test expects answer A to earn the full 100. Passing must then store the mark,
            // set IsPass to 1 and record the ability as achieved with State 1.
            page = ExamData.Text(site.PostBack(url, page, new Dictionary<string, string> { { "ExamPaper1$rptQuestion$ctl00$rblOption", "A" }, { "btnEnd", "交卷" } }));
            Assert.Contains("考试结束！您的得分：100", page);
            Assert.Equal("100,1", (string)SqlHelper.Scalar("SELECT CONCAT(ExamMark, ',', IsPass) FROM UserExamMark WHERE ExamID=@e AND Type=3 AND UserID=@u",
                SqlHelper.P("@e", exam), SqlHelper.P("@u", learner[0])));
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM AbilityAchieve WHERE UserID=@u AND AbilityID=@a AND State=1", SqlHelper.P("@u", learner[0]), SqlHelper.P("@a", la[1])));
            Assert.Matches(name + "</td><td>100</td><td>通过</td>", site.GetText(list));
        }

        [Fact]
        public void PracticeListShowsTheCoursesOfThePostsLicencesAndPracticeChecksTheAnswers()
        {
            Site site;
            string[] learner = Learner(out site);
            string name = ExamData.NewName("练习课程");
            // The 90-character description is longer than the list shows: the list row holds the
            // first 80 characters followed by "...".
            int course = Course(name, 0, new string('述', 90));
            Ability(learner[1], course);

            Assert.Contains("href=\"OnLineExerciseAbleLFRM.aspx\"", site.GetText("Exam/ExerciseInToLFRM.aspx"));
            string list = site.GetText("Exam/OnLineExerciseAbleLFRM.aspx");
            Assert.Contains(name + "</td><td>" + new string('述', 80) + "...</td>", list);
            // Clicking the course's row redirects to practice for that course.
            Assert.Equal("/Exam/OnLineExercise.aspx?CourseID=" + course, Click(site, "Exam/OnLineExerciseAbleLFRM.aspx", name).Headers.Location.OriginalString);

            // practice on the course's bank: a single-choice question (answer B), a multiple-choice (AC) and a judgement (wrong) answered, checked
            int single = SqlHelper.Insert("INSERT INTO ExamQuestion (CourseID, Type, Question, Answer, Difficulty, State, CreateTime) VALUES (@c, 1, '单', 'B', 1, 1, NOW())", SqlHelper.P("@c", course));
            // The judgement question is inserted between the other two, yet the page numbers it
            // third, after single-choice and multiple-choice.
            SqlHelper.Execute("INSERT INTO ExamOptions (ThemaID, Content, OptionType) VALUES (@q, '甲', 1), (@q, '乙', 1)", SqlHelper.P("@q", single));
            SqlHelper.Execute("INSERT INTO ExamQuestion (CourseID, Type, Question, Answer, Difficulty, State, CreateTime) VALUES (@c, 3, '判', 'B', 1, 1, NOW())", SqlHelper.P("@c", course));
            int multiple = SqlHelper.Insert("INSERT INTO ExamQuestion (CourseID, Type, Question, Answer, Difficulty, State, CreateTime) VALUES (@c, 2, '多', 'AC', 1, 1, NOW())", SqlHelper.P("@c", course));
            SqlHelper.Execute("INSERT INTO ExamOptions (ThemaID, Content, OptionType) VALUES (@q, '甲', 1), (@q, '乙', 1), (@q, '丙', 1)", SqlHelper.P("@q", multiple));
            string url = "Exam/OnLineExercise.aspx?CourseID=" + course;
            string page = site.GetText(url);
            Assert.Contains("1.（单选题）单", page);
            Assert.Contains("2.（多选题）多", page);
            Assert.Contains("3.（判断题）判", page);
            // Repeater rows ctl00, ctl01 and ctl02 follow that displayed order. Single-choice
            // answered A, multiple-choice answered with boxes 0 and 2 (A and C), and judgement
            // answered B.
            page = ExamData.Text(site.PostBack(url, page, new Dictionary<string, string>
            {
                { "ExamPaper1$rptQuestion$ctl00$rblOption", "A" }, { "ExamPaper1$rptQuestion$ctl02$rblOption", "B" },
                { "ExamPaper1$rptQuestion$ctl01$cblOption$0", "A" }, { "ExamPaper1$rptQuestion$ctl01$cblOption$2", "C" }, { "btnCheck", "查看答案" }
            }));
            // Only the single-choice answer (A, not B) is wrong, so exactly two answers are
            // reported correct.
            Assert.Contains("回答错误，正确答案：B", page);
            Assert.Equal(2, Regex.Matches(page, "回答正确").Count);
            HttpResponseMessage back = site.PostBack("Exam/OnLineExerciseAbleLFRM.aspx", list, new Dictionary<string, string> { { "btnReturn", "返回" } });
            Assert.Equal("/Exam/ExerciseInToLFRM.aspx", back.Headers.Location.OriginalString);
        }

        [Fact]
        public void WrongQuestionsOfTheLastCourseExamAreShown()
        {
            Site site = Site.SignedIn();
            int course = Course(ExamData.NewName("课程"), 0);
            // Two single-choice questions, each with answer B and three options. The exam settings
            // ask for two easy single-choice questions, so both are drawn in an order the test
            // does not control.
            string[] questions = { ExamData.NewName("题"), ExamData.NewName("题") };
            foreach (string q in questions)
            {
                int id = SqlHelper.Insert("INSERT INTO ExamQuestion (CourseID, Type, Question, Answer, Difficulty, State, CreateTime) VALUES (@c, 1, @q, 'B', 1, 1, NOW())",
                    SqlHelper.P("@c", course), SqlHelper.P("@q", q));
                foreach (string o in new[] { "甲", "乙", "丙" })
                {
                    SqlHelper.Execute("INSERT INTO ExamOptions (ThemaID, Content, OptionType) VALUES (@t, @o, 1)", SqlHelper.P("@t", id), SqlHelper.P("@o", o));
                }
            }
            int exam = SqlHelper.Insert("INSERT INTO ExemOptionsSetting (CourseID, ExamTime, ExamDate, PassMark, IsCanRetry, ReExam, SetType, SetMarkType, ShowAnswer, RadioButtons, RadioEasy)"
                + " VALUES (@c, '30', 0, 60, 1, 0, 1, 1, 1, 2, 2)", SqlHelper.P("@c", course));
            string url = "Exam/OnLineExam.aspx?ExamID=" + exam + "&CourseID=" + course;

            site.Referer = "Exam/AddExamLFRM.aspx";
            string page = ExamData.Text(site.PostBack(url, site.GetText(url), new Dictionary<string, string> { { "btnStart", "开始考试" } }));
            // The first question is whichever one the opening page shows. It is answered B (right)
            // and the second A (wrong), so only the second should be listed as wrong.
            string first = page.Contains(questions[0]) ? questions[0] : questions[1];
            string second = first == questions[0] ? questions[1] : questions[0];
            page = ExamData.Text(site.PostBack(url, page, new Dictionary<string, string> { { "opt", "rbtnB" }, { "btnNext", "下一题" } }));
            Assert.Contains(second, page);
            page = ExamData.Text(site.PostBack(url, page, new Dictionary<string, string> { { "opt", "rbtnA" }, { "btnEnd", "交卷" } }));
            page = ExamData.Text(site.PostBack(url, page, new Dictionary<string, string> { { "btnLock", "查看错题" } }));
            // The wrong-answer view opens at ID=0.
            Assert.Contains("showWrong('ShowWrongQuestion.aspx?ID=0');", page);

            site.Referer = url;
            string wrong = site.GetText("Exam/ShowWrongQuestion.aspx?ID=0");
            // The wrong question is numbered 1 and shown as single-choice; the correctly answered
            // one is absent.
            Assert.Matches(">1</span>. <span[^>]*>单选题</span> <span[^>]*>" + second + "</span>", wrong);
            Assert.DoesNotContain(first, wrong);
            // (?s) lets the match span lines, while the negative lookahead keeps options A and C
            // inside the same table row.
            Assert.Matches("(?s)A.</span><span[^>]*>甲</span>((?!</tr>).)*C.</span><span[^>]*>丙</span>", wrong);
            Assert.Contains("return LockCourse(&#39;" + course + "&#39;);", wrong);
            HttpResponseMessage back = site.PostBack("Exam/ShowWrongQuestion.aspx?ID=0", wrong, new Dictionary<string, string> { { "btnReturn", "返回" } });
            // Return sends the learner back to the exam page, as an absolute URL built from
            // Site.Url.
            Assert.Equal(Site.Url + url, back.Headers.Location.OriginalString);
        }

        [Fact]
        public void ExamTextSendsToStandAloneExamFour()
        {
            Site site = Site.SignedIn();
            HttpResponseMessage r = site.PostBack("Exam/ExamText.aspx", site.GetText("Exam/ExamText.aspx"), new Dictionary<string, string> { { "Button1", "进入单独考试" } });
            // The button always redirects to the stand-alone exam with ExamID 4.
            Assert.Equal("/Exam/OnLineExamAlone.aspx?ExamID=4", r.Headers.Location.OriginalString);
        }

        [Fact]
        public void TestPageOpensAbilityExamFiveForEditing()
        {
            // Row 5 is inserted only when missing; an existing row is kept, and its stored name
            // and pass mark are read back below.
            if (SqlHelper.Count("SELECT COUNT(*) FROM AbilitiesExamSet WHERE ExamID=5") == 0)
            {
                SqlHelper.Execute("INSERT INTO AbilitiesExamSet (ExamID, CourseID, ExamName, ExamTime, PassMark, IsCanRetry, SetType, SetMarkType) VALUES (5, @c, @n, 45, 70, 2, 1, 1)",
                    SqlHelper.P("@c", Course(ExamData.NewName("课程"), 0)), SqlHelper.P("@n", ExamData.NewName("能力考试")));
            }
            string name = (string)SqlHelper.Scalar("SELECT ExamName FROM AbilitiesExamSet WHERE ExamID=5");
            string passMark = SqlHelper.Scalar("SELECT PassMark FROM AbilitiesExamSet WHERE ExamID=5").ToString();
            string page = Site.SignedIn().GetText("Exam/test.aspx");
            // The page must show row 5's name and pass mark in the SetAbilityExam1 edit boxes.
            Assert.Contains("value=\"" + name + "\" name=\"SetAbilityExam1$txtName\"", page);
            Assert.Contains("value=\"" + passMark + "\" name=\"SetAbilityExam1$txtPassMark\"", page);
        }
    }
}
