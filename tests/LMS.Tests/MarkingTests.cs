/*
 * Covers the marking pages. Tests create users through the authority client, seed courses, exams
 * and marks with SqlHelper, and drive the WebForms pages through Site. PaperTaken does the most
 * setup: it sits a real exam through OnLineExam, so the UserExamMark and UserAnswer rows come from
 * the site itself. OpenPaper then walks the marking list's two dropdowns to the marker's page.
 * Mark reads the stored result back as one string of ExamMark, IsPass and state, e.g. 50,2,0 right
 * after the paper and 90,1,1 after marking, so each test checks both page text and stored data.
 * The row regexes use ((?!</tr>).)* so every fragment must sit in the same table row.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using LMS.DAL;
using SMART_Authority.Model;
using Xunit;

namespace LMS.Tests
{
    /// <summary>Essay marking (ExamMarkLFRM -> MarkMessageLFRM), a past paper and its mark (LockOldExamLFRM), job-interview results (AdminLockUserMark), a course-exam review (UserExamResume).</summary>
    public class MarkingTests
    {
        /// <summary>
        /// Runs once, before the first test of the class touches Site or SqlHelper, so the site
        /// configuration is loaded for all of them.
        /// </summary>
        static MarkingTests() { Site.UseSiteConfig(); }

        private static string Text(HttpResponseMessage r)
        {
            return ExamData.Text(r);
        }

        /// <summary>A new user of the authority stand-in; returns {id, name}.</summary>
        private static string[] NewUser()
        {
            // The name serves as both login and Chinese name. The user is then read back by it to
            // return the id that exam results are recorded under.
            string name = ExamData.NewName("考生");
            AuthorityServiceClient client = Site.Authority();
            client.AddUser(new User { LoginName = name, UserCName = name, UserEName = "a" }, "1|1");
            return new[] { client.GetUserByCon("", name, "")[0].ID, name };
        }

        /// <summary>
        /// A course with one single-choice question (answer B) and one essay question (reference answer 参考答案), approved for the user,
        /// its exam of both (pass mark 60, marks automatic: 50 each), taken through OnLineExam: B chosen, the essay answered. Returns {courseId, examId}.
        /// </summary>
        private static int[] PaperTaken(string[] user, string name)
        {
            // IsCanApply 1, together with the already audited ApplyCourse row below, gives the
            // user an approved course.
            int course = SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State, IsCanApply) VALUES (0, @n, 1, 1)", SqlHelper.P("@n", name));
            // A Type 1 question with answer B gets four options in insertion order, so B is the
            // second option, 乙, which the review test looks for.
            int single = SqlHelper.Insert("INSERT INTO ExamQuestion (CourseID, Type, Question, Answer, Difficulty, State, CreateTime) VALUES (@c, 1, '单选题干', 'B', 1, 1, NOW())", SqlHelper.P("@c", course));
            foreach (string o in new[] { "甲", "乙", "丙", "丁" })
            {
                SqlHelper.Execute("INSERT INTO ExamOptions (ThemaID, Content, OptionType) VALUES (@t, @o, 1)", SqlHelper.P("@t", single), SqlHelper.P("@o", o));
            }
            // A Type 4 question whose reference answer is stored as its only option row rather
            // than in Answer.
            int essay = SqlHelper.Insert("INSERT INTO ExamQuestion (CourseID, Type, Question, Answer, Difficulty, State, CreateTime) VALUES (@c, 4, '问答题干', '', 1, 1, NOW())", SqlHelper.P("@c", course));
            SqlHelper.Execute("INSERT INTO ExamOptions (ThemaID, Content, OptionType) VALUES (@t, '参考答案', 1)", SqlHelper.P("@t", essay));
            SqlHelper.Execute("INSERT INTO ApplyCourse (ApplierID, ApplyCourseID, ApplyTime, AuditID, AuditTime) VALUES (@u, @c, NOW(), 1, NOW())", SqlHelper.P("@u", user[0]), SqlHelper.P("@c", course));
            // The new id is the ExamID used in every URL below. PassMark 60 is what the later
            // totals of 90 and 70 are judged against.
            int exam = SqlHelper.Insert("INSERT INTO ExemOptionsSetting (CourseID, ExamTime, ExamDate, PassMark, IsCanRetry, ReExam, SetType, SetMarkType, RadioButtons, RadioEasy, Answer, AnswerEasy)"
                + " VALUES (@c, '30', 0, 60, 2, 0, 1, 1, 1, 1, 1, 1)", SqlHelper.P("@c", course));

            Site site = Site.SignedInAs(user[0], user[1], user[1]);
            // OnLineExam is then requested with this Referer, as if opened from AddExamLFRM.
            site.Referer = "Exam/AddExamLFRM.aspx";
            string url = "Exam/OnLineExam.aspx?ExamID=" + exam + "&CourseID=" + course;
            // Start the exam, choose B on the first question, confirm the second is the essay,
            // then answer it and hand in. Each postback is built from the page returned by the
            // previous one.
            string page = Text(site.PostBack(url, site.GetText(url), new Dictionary<string, string> { { "btnStart", "开始考试" } }));
            page = Text(site.PostBack(url, page, new Dictionary<string, string> { { "opt", "rbtnB" }, { "btnNext", "下一题" } }));
            Assert.Contains("考试题型：问答题。", page);
            Text(site.PostBack(url, page, new Dictionary<string, string> { { "txtAnswer", "考生的回答" }, { "btnEnd", "交卷" } }));
            // After hand-in, the stored result is ExamMark 50 from the choice question, IsPass 2
            // and state 0. The marking tests start from these values.
            Assert.Equal("50,2,0", Mark(user[0], exam));
            return new[] { course, exam };
        }

        /// <summary>ExamMark, IsPass and state of the user's course-exam result.</summary>
        private static string Mark(string user, int exam)
        {
            // Type 1 selects the course-exam result. CONCAT folds the three columns into one
            // string that can be compared directly.
            return (string)SqlHelper.Scalar("SELECT CONCAT(ExamMark, ',', IsPass, ',', state) FROM UserExamMark WHERE ExamID=@e AND Type=1 AND UserID=@u",
                SqlHelper.P("@e", exam), SqlHelper.P("@u", user));
        }

        /// <summary>The marking page of the user's paper, opened from the course exam's list in ExamMarkLFRM; returns {url, page}.</summary>
        private static string[] OpenPaper(Site admin, string[] user, string course, int exam)
        {
            const string list = "Exam/ExamMarkLFRM.aspx";
            // Choosing exam type 4 posts back to fill ddlSubject, which must then list the course.
            string page = Text(admin.PostBack(list, admin.GetText(list), new Dictionary<string, string> { { "ddlExamType", "4" } }, "ddlExamType"));
            Assert.Contains(">" + course + "</option>", page);
            Dictionary<string, string> chosen = new Dictionary<string, string> { { "ddlExamType", "4" }, { "ddlSubject", exam.ToString() } };
            // Selecting the exam id lists the user's paper with the course name and 未阅 in one row.
            page = Text(admin.PostBack(list, page, chosen, "ddlSubject"));
            Assert.Matches("(?s)" + user[1] + "((?!</tr>).)*>" + course + "<((?!</tr>).)*>未阅<", page);
            // The row's ibtnLock answers with 302, not a page.
            HttpResponseMessage r = admin.PostBack(list, page, chosen, ExamData.RowLink(page, "gvExam", user[1], "ibtnLock"));
            Assert.Equal(HttpStatusCode.Found, r.StatusCode);
            string url = r.Headers.Location.OriginalString;
            Assert.Contains("MarkMessageLFRM.aspx?UserID=" + user[0] + "&Examid=" + exam + "&ExamTime=", url);
            // The redirect carries the current mark 50 and ExamType=1, although the list was
            // filtered with type 4.
            Assert.EndsWith("&ExamMark=50&ExamType=1", url);
            // Keeps the part of Location from MarkMessageLFRM on and re-roots it under Exam/, so
            // it can be fetched like the other relative URLs.
            url = "Exam/" + url.Substring(url.IndexOf("MarkMessageLFRM"));
            return new[] { url, admin.GetText(url) };
        }

        [Fact]
        public void AfterMarkingAPlanExamTheListShowsThePlanExamsName()
        {
            string[] user = NewUser();
            string name = ExamData.NewName("计划考试");
            int exam = SqlHelper.Insert("INSERT INTO PlanExamSet (ExamName) VALUES (@n)", SqlHelper.P("@n", name));
            // A Type 2 result with no marking yet. Opened with back=1 and examtype=2, the list
            // shows the PlanExamSet name and 未阅.
            SqlHelper.Execute("INSERT INTO UserExamMark (UserID, ExamID, Type, ExamMark, ExamTime) VALUES (@u, @e, 2, 50, NOW())", SqlHelper.P("@u", user[0]), SqlHelper.P("@e", exam));
            string page = Site.SignedIn("MarkMessageSEE").GetText("Exam/ExamMarkLFRM.aspx?back=1&examtype=2&examid=" + exam);
            Assert.Matches("(?s)" + user[1] + "((?!</tr>).)*>" + name + "<((?!</tr>).)*>未阅<", page);
        }

        [Fact]
        public void AnEssayIsMarkedAndTheTotalAndPassAreRecomputed()
        {
            string[] user = NewUser();
            string course = ExamData.NewName("阅卷课程");
            int exam = PaperTaken(user, course)[1];
            Site admin = Site.SignedIn("MarkMessageSEE");
            string[] paper = OpenPaper(admin, user, course, exam);
            // The marking page names the course and user, shows the essay as worth 50, and shows
            // the candidate's answer beside the reference answer.
            Assert.Contains("该考试为：" + course + "；" + user[1] + "现成绩为：", paper[1]);
            Assert.Matches("问答题</span>，<span[^>]*>50</span>分", paper[1]);
            Assert.Contains("考生的回答", paper[1]);
            Assert.Contains("参考答案", paper[1]);

            // txtMark in row ctl01 of gvShowWrongQuestion is the essay's mark box; 40 is within
            // its 50.
            string answer = Text(admin.PostBack(paper[0], paper[1], new Dictionary<string, string> { { "gvShowWrongQuestion$ctl01$txtMark", "40" }, { "btnSave", "保存" } }));
            Assert.Contains("阅卷成功", answer);
            // 50 from the choice question plus 40 gives 90, which passes the mark of 60, so IsPass
            // becomes 1 and state becomes 1.
            Assert.Equal("90,1,1", Mark(user[0], exam));
            // The essay's own UserAnswer row, found by joining to its Type 4 question, keeps the
            // 40.
            Assert.Equal(40, (int)SqlHelper.Scalar("SELECT a.Mark FROM UserAnswer a INNER JOIN ExamQuestion q ON q.ThemaID=a.ThemaID WHERE a.ExamNameID=@e AND a.Type=1 AND a.UserID=@u AND q.Type=4",
                SqlHelper.P("@e", exam), SqlHelper.P("@u", user[0])));
            // Back on the list, the row reads 已阅 with the total of 90.
            Assert.Matches("(?s)" + user[1] + "((?!</tr>).)*>已阅<((?!</tr>).)*>90<", admin.GetText("Exam/ExamMarkLFRM.aspx?back=1&examtype=1&examid=" + exam));
        }

        [Fact]
        public void AMarkAboveTheQuestionsScoreIsRefused()
        {
            string[] user = NewUser();
            string course = ExamData.NewName("阅卷课程");
            int exam = PaperTaken(user, course)[1];
            Site admin = Site.SignedIn("MarkMessageSEE");
            string[] paper = OpenPaper(admin, user, course, exam);
            // 51 exceeds the essay's 50, so the save is refused with the first-question message.
            string answer = Text(admin.PostBack(paper[0], paper[1], new Dictionary<string, string> { { "gvShowWrongQuestion$ctl01$txtMark", "51" }, { "btnSave", "保存" } }));
            Assert.Contains("第1题的给分超过该题分数！", answer);
            // The refused save leaves the stored result unchanged.
            Assert.Equal("50,2,0", Mark(user[0], exam));

            // Back on the list by 返回, the paper is opened again for the same exam type.
            string list = admin.PostBack(paper[0], paper[1], new Dictionary<string, string> { { "btnReturn", "返回" } }).Headers.Location.OriginalString.TrimStart('/');
            Assert.Equal("Exam/ExamMarkLFRM.aspx?back=1&examtype=1&examid=" + exam, list);
            string page = admin.GetText(list);
            // Reopening the paper from that list still passes ExamType=1.
            Assert.EndsWith("&ExamType=1", admin.PostBack(list, page, new Dictionary<string, string>(), ExamData.RowLink(page, "gvExam", user[1], "ibtnLock")).Headers.Location.OriginalString);
        }

        [Fact]
        public void APastPapersMarkIsChangedAndItsPassRecomputed()
        {
            string[] user = NewUser();
            string course = ExamData.NewName("复查课程");
            int exam = PaperTaken(user, course)[1];
            Site admin = Site.SignedIn("LockOldExamSEE");
            // examtype=4 in the query string, with the user and exam ids, opens the past paper
            // directly, without going through the list.
            string url = "Exam/LockOldExamLFRM.aspx?userid=" + user[0] + "&examid=" + exam + "&examtype=4";
            string page = admin.GetText(url);
            Assert.Contains("该考试为：" + course + "；现成绩为：", page);
            // The candidate's answer B is shown under the choice question, before the essay
            // question begins.
            Assert.Matches("(?s)单选题干((?!问答题干).)*考生答案：((?!问答题干).)*>B<", page);
            Assert.Contains("考生的回答", page);

            // Setting the total to 70 passes the mark of 60, so IsPass becomes 1, but state stays
            // 0, unlike marking through MarkMessageLFRM.
            page = Text(admin.PostBack(url, page, new Dictionary<string, string> { { "txtScore", "70" }, { "btnSave", "保存" } }));
            Assert.Contains("修改成绩成功！", page);
            Assert.Equal("70,1,0", Mark(user[0], exam));
        }

        [Fact]
        public void JobInterviewResultsAreListedByPass()
        {
            string job = ExamData.NewName("招聘");
            int jobId = SqlHelper.Insert("INSERT INTO JobInterviewSet (JobName, Post, ExamTime, State) VALUES (@n, '岗位', 30, 1)", SqlHelper.P("@n", job));
            string passed = ExamData.NewName("应聘者"), failed = ExamData.NewName("应聘者");
            // Two marks on one job: 80 with IsPass 1 and 30 with IsPass 2. Both use the same
            // UserID, so only the names tell them apart.
            foreach (object[] m in new[] { new object[] { passed, 80, 1 }, new object[] { failed, 30, 2 } })
            {
                SqlHelper.Execute("INSERT INTO JobInterviewMark (JobID, UserID, UserName, Postion, ExamMark, ExamTime, IsPass) VALUES (@j, '110', @n, '岗位', @m, NOW(), @p)",
                    SqlHelper.P("@j", jobId), SqlHelper.P("@n", m[0]), SqlHelper.P("@m", m[1]), SqlHelper.P("@p", m[2]));
            }
            Site admin = Site.SignedIn("AdminLockUserMarkSEE");
            const string url = "Exam/AdminLockUserMark.aspx";
            string page = admin.GetText(url);
            Assert.Contains(">" + job + "</option>", page);
            // Filtering the job with ddlPass 1 keeps the 80 row, shown as 已通过, and drops the 30
            // row.
            page = Text(admin.PostBack(url, page, new Dictionary<string, string> { { "ddlExam", jobId.ToString() }, { "ddlPass", "1" }, { "btnSearch", "查询" } }));
            Assert.Matches("(?s)" + passed + "((?!</tr>).)*>" + job + "<((?!</tr>).)*>80<((?!</tr>).)*>已通过<", page);
            Assert.DoesNotContain(failed, page);
        }

        [Fact]
        public void AUsersCourseExamAnswersAreShownForReview()
        {
            string[] user = NewUser();
            string course = ExamData.NewName("复查课程");
            int courseId = PaperTaken(user, course)[0];
            // The review page shows the course and total 50 from the paper taken above.
            string page = Site.SignedIn().GetText("Exam/UserExamResume.aspx?UserID=" + user[0] + "&CourseID=" + courseId);
            Assert.Contains("该课程为：" + course + "；成绩为：50", page);
            // The choice question's row shows option 乙, the candidate's B and the correct answer
            // B.
            Assert.Matches("(?s)单选题干((?!</tr>).)*乙((?!</tr>).)*考生答案：<span[^>]*>B</span>((?!</tr>).)*正确答案：<span[^>]*>B</span>", page);
            // The essay question is left out of the review.
            Assert.DoesNotContain("问答题干", page);
        }
    }
}
