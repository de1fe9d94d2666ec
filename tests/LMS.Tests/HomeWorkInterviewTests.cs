/*
 * Drives plan homework and job interviews through the web pages and checks what they store. Helper
 * methods seed the database directly: questions, a homework tied to a plan the administrator
 * belongs to, or an interview for a new post. Tests then take the homework or interview page by
 * page, posting each step from the previous answer's HTML. They read marks and answers back with
 * SqlHelper. The marking tests instead seed a finished attempt and mark it through the marking
 * pages.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using LMS.DAL;
using Xunit;

namespace LMS.Tests
{
    /// <summary>
    /// Plan homework taken (JoinPlanHomeWorkLFRM -> OnLineHomeWork) and marked (HomeWorkLFRM -> HomeWorkMessageLFRM);
    /// job interviews taken from the login page as mianshi (AddJobExam -> JobExamInToLFRM -> OnLineJobExam) and marked
    /// (ShowJobUserLFRM -> JobMarkMessageLFRM).
    /// </summary>
    public class HomeWorkInterviewTests
    {
        static HomeWorkInterviewTests() { Site.UseSiteConfig(); }

        /// <summary>An enabled question of the course: single choice (options 甲 乙 丙, answer B) or essay (reference text as its option).</summary>
        private static int Question(int courseId, int type)
        {
            // A single-choice question stores B as its answer; other types store 无 and have one
            // option row holding the reference text.
            int id = SqlHelper.Insert("INSERT INTO ExamQuestion (CourseID, Type, Question, Answer, Difficulty, State, CreateTime) VALUES (@c, @t, @q, @a, 1, 1, NOW())",
                SqlHelper.P("@c", courseId), SqlHelper.P("@t", type), SqlHelper.P("@q", ExamData.NewName("题")), SqlHelper.P("@a", type == 1 ? "B" : "无"));
            foreach (string o in type == 1 ? new[] { "甲", "乙", "丙" } : new[] { "参考答案" })
            {
                SqlHelper.Execute("INSERT INTO ExamOptions (ThemaID, Content, OptionType) VALUES (@t, @o, 1)", SqlHelper.P("@t", id), SqlHelper.P("@o", o));
            }
            return id;
        }

        /// <summary>A released homework of a new course's single-choice and essay question (40 and 60 points), in a new plan the admin is on; returns {homeWorkId, planId}.</summary>
        private static int[] PlanHomeWork(string name)
        {
            // The course and the homework share the name, which the list pages are then searched
            // and matched by.
            int course = SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State, IsCanApply) VALUES (0, @n, 1, 1)", SqlHelper.P("@n", name));
            // The single-choice question is created before the essay. The marking test later tells
            // the two apart by the smaller ThemaID.
            int radio = Question(course, 1), essay = Question(course, 4);
            int hw = SqlHelper.Insert("INSERT INTO HomeWorkSet (HomeWorkName, Mark, SetMarkType, RadioButtons, Answer, State) VALUES (@n, 100, 2, 1, 1, 1)", SqlHelper.P("@n", name));
            SqlHelper.Execute("INSERT INTO HomeWorkSetJoinTable (HomeWorkID, CourseID, RadioButtons, RadioEasy, Answer, AnswerEasy) VALUES (@h, @c, 1, 1, 1, 1)", SqlHelper.P("@h", hw), SqlHelper.P("@c", course));
            // Points per type: 40 for single choice (Radio), 60 for essays (Answer), and none for
            // the other two types. A right choice alone scores 40, and a marked essay adds to
            // that.
            SqlHelper.Execute("INSERT INTO HomeWorkQuestionMark (HomeWorkID, Radio, `Check`, Options, Answer) VALUES (@h, 40, 0, 0, 60)", SqlHelper.P("@h", hw));
            SqlHelper.Execute("INSERT INTO SameHomeWorkQuestion (HomeWorkID, CourseID, ThemaID) VALUES (@h, @c, @r), (@h, @c, @e)",
                SqlHelper.P("@h", hw), SqlHelper.P("@c", course), SqlHelper.P("@r", radio), SqlHelper.P("@e", essay));
            int type = SqlHelper.Insert("INSERT INTO PlanType (Name) VALUES (@n)", SqlHelper.P("@n", name));
            // The plan runs from now for 30 days, so its homework is open while the tests run.
            int plan = SqlHelper.Insert("INSERT INTO Plan (TypeID, PlanName, BeginTime, EndTime, State) VALUES (@t, @n, NOW(), NOW() + INTERVAL 30 DAY, 1)", SqlHelper.P("@t", type), SqlHelper.P("@n", name));
            // This condition row puts Site.AdminId on the plan, so the admin's homework list can
            // show it.
            SqlHelper.Execute("INSERT INTO QueryCondition (Type, ComeFromCon, ConditionType, ConditionValue) VALUES (1, @p, '4', @u)", SqlHelper.P("@p", plan), SqlHelper.P("@u", Site.AdminId));
            // Activity type 3 links the plan to the homework by its id. An ActivityID of 0, as in
            // the unconfigured test, links none.
            SqlHelper.Execute("INSERT INTO Activity (PlanID, Name, Type, ActivityID) VALUES (@p, @n, 3, @h)", SqlHelper.P("@p", plan), SqlHelper.P("@n", name), SqlHelper.P("@h", hw));
            // Callers read the homework id from index 0 and the plan id from index 1.
            return new[] { hw, plan };
        }

        private static string Post(Site site, string url, string page, Dictionary<string, string> fields)
        {
            return ExamData.Text(site.PostBack(url, page, fields));
        }

        [Fact]
        public void PlanHomeWorkIsAnsweredAndSubmitted()
        {
            Site site = Site.SignedIn();
            string name = ExamData.NewName("作业");
            int[] hp = PlanHomeWork(name);
            int hw = hp[0];
            string list = site.GetText("Exam/JoinPlanHomeWorkLFRM.aspx");
            // The row's edit button redirects to the homework page for the homework's id.
            HttpResponseMessage r = site.PostBack("Exam/JoinPlanHomeWorkLFRM.aspx", list, new Dictionary<string, string>(), ExamData.RowLink(list, "gvAchievement", name, "ibtnEdit"));
            Assert.Equal("/Exam/OnLineHomeWork.aspx?ExamID=" + hw, r.Headers.Location.OriginalString);

            string url = "Exam/OnLineHomeWork.aspx?ExamID=" + hw;
            // The introduction is checked both without and with a Referer from the list page.
            Assert.Contains("共2道题，其中单选题1题", site.GetText(url));
            site.Referer = "Exam/JoinPlanHomeWorkLFRM.aspx";
            string page = site.GetText(url);
            Assert.Contains("共2道题，其中单选题1题", page);
            page = Post(site, url, page, new Dictionary<string, string> { { "btnStart", "开始作业" } });
            Assert.Contains("考试题型：单选题。", page);
            // rbtnB in the opt group answers the single-choice question rightly.
            page = Post(site, url, page, new Dictionary<string, string> { { "opt", "rbtnB" }, { "btnNext", "下一题" } });
            Assert.Contains("考试题型：问答题。", page);
            page = Post(site, url, page, new Dictionary<string, string> { { "txtAnswer", "我的回答" }, { "btnEnd", "交作业" } });
            Assert.Contains("完成作业！谢谢！", page);
            // Only the single choice is scored on submission, giving 40 points; the essay waits
            // for marking.
            Assert.Contains(">40</span>", page);
            Assert.Equal("/Exam/ShowWrongQuestion.aspx?ID=0", site.PostBack(url, page, new Dictionary<string, string> { { "btnLock", "查看错题" } }).Headers.Location.OriginalString);
            // The Referer is cleared so it does not go out with the requests that follow.
            site.Referer = null;
            // One wrong question is listed: the essay, since the single choice was answered
            // rightly.
            Assert.Contains("共 <font color=red>1</font> 条记录", site.GetText("Exam/ShowWrongQuestion.aspx?ID=0"));

            // IsPass 2 is the state of a submitted but unmarked homework, which the marking list
            // shows as 未阅.
            Assert.Equal("40,2", (string)SqlHelper.Scalar("SELECT CONCAT(ExamMark, ',', IsPass) FROM UserHomeWorkMark WHERE HomeWorkID=@h AND UserID=@u",
                SqlHelper.P("@h", hw), SqlHelper.P("@u", Site.AdminId)));
            // Answers are stored one per question, read back here in ID order.
            Assert.Equal("B|我的回答", (string)SqlHelper.Scalar("SELECT GROUP_CONCAT(Answer ORDER BY ID SEPARATOR '|') FROM HomeWorkAnswers WHERE HomeWorkID=@h AND UserID=@u",
                SqlHelper.P("@h", hw), SqlHelper.P("@u", Site.AdminId)));
            Assert.Matches(name + "</td><td>40</td>", site.GetText("Exam/JoinPlanHomeWorkLFRM.aspx"));
            Assert.Matches("<td>作业</td><td>无</td><td>\\s*<span[^>]*>40分</span>", site.GetText("Plan/PersonalActivity.aspx?Id=" + hp[1]));
        }

        [Fact]
        public void UnconfiguredAndStoppedHomeWorkIsNotOpened()
        {
            Site site = Site.SignedIn();
            string name = ExamData.NewName("作业");
            int[] hp = PlanHomeWork(name);
            // State 0 stops the homework.
            SqlHelper.Execute("UPDATE HomeWorkSet SET State=0 WHERE HomeWorkID=@h", SqlHelper.P("@h", hp[0]));
            string unset = ExamData.NewName("未配置作业");
            // ActivityID 0 leaves the activity without a homework, and the list shows it as 未配置.
            SqlHelper.Execute("INSERT INTO Activity (PlanID, Name, Type, ActivityID) VALUES (@p, @n, 3, 0)", SqlHelper.P("@p", hp[1]), SqlHelper.P("@n", unset));
            const string List = "Exam/JoinPlanHomeWorkLFRM.aspx";
            string list = site.GetText(List);
            Assert.Matches(unset + "</td><td>未配置</td>", list);
            Assert.Contains("作业没有配置，不能进行作业活动！", ExamData.Text(site.PostBack(List, list, new Dictionary<string, string>(), ExamData.RowLink(list, "gvAchievement", unset, "ibtnEdit"))));
            Assert.Contains("该作业停用，不能参加！", ExamData.Text(site.PostBack(List, list, new Dictionary<string, string>(), ExamData.RowLink(list, "gvAchievement", name, "ibtnEdit"))));
        }

        [Fact]
        public void SubmittedHomeWorkIsMarkedWithTheEssayPoints()
        {
            Site site = Site.SignedIn("HomeWorkMessageSEE");
            string name = ExamData.NewName("作业");
            int[] hp = PlanHomeWork(name);
            SqlHelper.Execute("INSERT INTO UserHomeWorkMark (UserID, HomeWorkID, ExamMark, ExamTime, IsPass) VALUES (@u, @h, 40, NOW(), 2)", SqlHelper.P("@u", Site.AdminId), SqlHelper.P("@h", hp[0]));
            // MIN(ThemaID) OVER () spans all of the homework's rows, so the question with the
            // smaller ThemaID gets B and the other gets the learner's text.
            SqlHelper.Execute("INSERT INTO HomeWorkAnswers (UserID, HomeWorkID, ThemaID, Answer) SELECT @u, HomeWorkID, ThemaID, IF(ThemaID=MIN(ThemaID) OVER (), 'B', '学员的回答') FROM SameHomeWorkQuestion WHERE HomeWorkID=@h ORDER BY ID",
                SqlHelper.P("@u", Site.AdminId), SqlHelper.P("@h", hp[0]));

            const string List = "Exam/HomeWorkLFRM.aspx";
            Dictionary<string, string> choice = new Dictionary<string, string> { { "ddlExamType", hp[1].ToString() } };
            // The plan is chosen as the dropdown's own postback, which fills the homework
            // dropdown. The homework id is then chosen and searched.
            string page = ExamData.Text(site.PostBack(List, site.GetText(List), choice, "ddlExamType"));
            choice["ddlSubject"] = hp[0].ToString();
            choice["btnSearch"] = "查询";
            page = Post(site, List, page, choice);
            // The seeded attempt shows 40 points and 未阅 in red.
            Assert.Matches("<td>40</td><td style=\"color:Red;\">未阅</td>", page);
            // btnSearch is dropped so that the row's link is the only action of the next postback.
            choice.Remove("btnSearch");
            HttpResponseMessage r = site.PostBack(List, page, choice, ExamData.RowLink(page, "gvExam", "未阅", "ibtnLock"));
            string url = "Exam/" + r.Headers.Location.OriginalString;
            // The marking page is reached with the learner, homework, time and mark in its query.
            Assert.StartsWith("Exam/HomeWorkMessageLFRM.aspx?UserID=" + Site.AdminId + "&Examid=" + hp[0] + "&ExamTime=", url);
            Assert.EndsWith("&ExamMark=40", url);

            page = site.GetText(url);
            Assert.Contains("学员的回答", page);
            Assert.Contains("参考答案", page);
            // Gives 45 points in the essay row's mark box. With the 40 already earned, the total
            // is 85.
            page = Post(site, url, page, new Dictionary<string, string> { { "gvAnswer$ctl03$txtMark", "45" }, { "btnSave", "保存" } });
            Assert.Contains("批阅成功！成绩为85分", page);
            // Marking stores the new total and turns IsPass from 2 to 1.
            Assert.Equal("85,1", (string)SqlHelper.Scalar("SELECT CONCAT(ExamMark, ',', IsPass) FROM UserHomeWorkMark WHERE HomeWorkID=@h AND UserID=@u",
                SqlHelper.P("@h", hp[0]), SqlHelper.P("@u", Site.AdminId)));
        }

        /// <summary>A released interview for a new post of a new course's single-choice and essay question; returns its JobID.</summary>
        private static int Interview(string name)
        {
            int course = SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State, IsCanApply) VALUES (0, @n, 1, 1)", SqlHelper.P("@n", name));
            // Post holds the same name, which the stored mark later carries as the candidate's
            // position.
            int job = SqlHelper.Insert("INSERT INTO JobInterviewSet (JobName, Post, ExamTime, State, RadioButtons, Answer) VALUES (@n, @n, 30, 1, 1, 1)", SqlHelper.P("@n", name));
            SqlHelper.Execute("INSERT INTO JobInterviewQuestion (JobID, CourseID, ThemaID) VALUES (@j, @c, @r), (@j, @c, @e)",
                SqlHelper.P("@j", job), SqlHelper.P("@c", course), SqlHelper.P("@r", Question(course, 1)), SqlHelper.P("@e", Question(course, 4)));
            return job;
        }

        /// <summary>From the login page as mianshi to the filled-in candidate form; returns the answer to 下一步.</summary>
        private static HttpResponseMessage Register(Site site, int job, string idCard)
        {
            // Signing in as mianshi posts no password field and redirects to the candidate form.
            HttpResponseMessage r = site.PostBack("elogin.aspx", site.GetText("elogin.aspx"), new Dictionary<string, string> { { "txtUser", "mianshi" }, { "ibtnLogin", "登录" } });
            Assert.Equal("/Exam/AddJobExam.aspx", r.Headers.Location.OriginalString);
            // ddlPost takes the interview's JobID, and txtNum takes the identity number that the
            // stored mark and answers are keyed by.
            return site.PostBack("Exam/AddJobExam.aspx", site.GetText("Exam/AddJobExam.aspx"), new Dictionary<string, string>
            {
                { "ddlPost", job.ToString() }, { "txtName", "李四" }, { "txtNum", idCard }, { "txtTel", "13800000000" }, { "btnAdd", "下一步" }
            });
        }

        [Fact]
        public void InterviewIsTakenFromTheLoginPageAsMianshi()
        {
            // A fresh Site without sign-in, as a candidate arrives.
            Site site = new Site();
            string name = ExamData.NewName("面试");
            int job = Interview(name);
            // Eighteen Guid hex digits give a unique value for the identity-number field.
            string idCard = Guid.NewGuid().ToString("N").Substring(0, 18);
            HttpResponseMessage r = Register(site, job, idCard);
            Assert.Equal("/Exam/JobExamInToLFRM.aspx", r.Headers.Location.OriginalString);
            Assert.Contains("OnLineJobExam.aspx", site.GetText("Exam/JobExamInToLFRM.aspx"));

            const string Url = "Exam/OnLineJobExam.aspx";
            string page = site.GetText(Url);
            Assert.Contains("本次考试的科目为" + name + "，共2道题", page);
            page = Post(site, Url, page, new Dictionary<string, string> { { "btnStart", "开始考试" } });
            Assert.Contains("考试题型：单选题。", page);
            page = Post(site, Url, page, new Dictionary<string, string> { { "opt", "rbtnB" }, { "btnNext", "下一题" } });
            page = Post(site, Url, page, new Dictionary<string, string> { { "txtAnswer", "面试回答" }, { "btnEnd", "交卷" } });
            Assert.Contains("面试完成！谢谢！", page);

            // CONCAT_WS joins the stored fields with commas, so one string checks name, phone,
            // post, mark and pass state at once.
            Assert.Equal("李四,13800000000," + name + ",1,2", (string)SqlHelper.Scalar("SELECT CONCAT_WS(',', UserName, Tel, Postion, ExamMark, IsPass) FROM JobInterviewMark WHERE JobID=@j AND UserID=@u",
                SqlHelper.P("@j", job), SqlHelper.P("@u", idCard)));
            // Interview answers keep the job id in the HomeWorkID column.
            Assert.Equal("B|面试回答", (string)SqlHelper.Scalar("SELECT GROUP_CONCAT(Answer ORDER BY ID SEPARATOR '|') FROM JobInterviewAnswers WHERE HomeWorkID=@j AND UserID=@u",
                SqlHelper.P("@j", job), SqlHelper.P("@u", idCard)));
        }

        [Fact]
        public void AnIdNumberSitsAnInterviewOnce()
        {
            string name = ExamData.NewName("面试");
            int job = Interview(name);
            string idCard = Guid.NewGuid().ToString("N").Substring(0, 18);
            // A mark row for this job and identity number makes the interview count as already
            // taken.
            SqlHelper.Execute("INSERT INTO JobInterviewMark (JobID, UserID, UserName, ExamMark, ExamTime) VALUES (@j, @u, '李四', 1, NOW())", SqlHelper.P("@j", job), SqlHelper.P("@u", idCard));
            Assert.Contains("您已参加过该面试考试！不能再次参加！", ExamData.Text(Register(new Site(), job, idCard)));
            // The same job with a different identity number is accepted: the answer is 302 Found,
            // the redirect onward.
            Assert.Equal(HttpStatusCode.Found, Register(new Site(), job, idCard + "X").StatusCode);
        }

        [Fact]
        public void InterviewIsMarkedPassed()
        {
            Site site = Site.SignedIn("JobMarkMessageSEE");
            string name = ExamData.NewName("面试");
            int job = Interview(name);
            string idCard = Guid.NewGuid().ToString("N").Substring(0, 18);
            // IsPass 2 shows as 未通过 in the result list.
            SqlHelper.Execute("INSERT INTO JobInterviewMark (JobID, UserID, UserName, Tel, Postion, ExamMark, ExamTime, IsPass) VALUES (@j, @u, '王五', '1', @n, 1, NOW(), 2)",
                SqlHelper.P("@j", job), SqlHelper.P("@u", idCard), SqlHelper.P("@n", name));
            // One answer B for each question of the interview, in question order.
            SqlHelper.Execute("INSERT INTO JobInterviewAnswers (UserID, HomeWorkID, ThemaID, Answer, LastWriteTime) SELECT @u, JobID, ThemaID, 'B', NOW() FROM JobInterviewQuestion WHERE JobID=@j ORDER BY ID",
                SqlHelper.P("@u", idCard), SqlHelper.P("@j", job));

            const string List = "Exam/ShowJobUserLFRM.aspx";
            Dictionary<string, string> choice = new Dictionary<string, string> { { "ddlJob", job.ToString() }, { "btnSearch", "查询" } };
            string page = Post(site, List, site.GetText(List), choice);
            // ((?!</tr>).)* keeps the match inside the candidate's own row.
            Assert.Matches(idCard + "((?!</tr>).)*>未通过<", page);
            choice.Remove("btnSearch");
            string url = site.PostBack(List, page, choice, ExamData.RowLink(page, "gvShowWrongQuestion", idCard, "lbtnLock")).Headers.Location.OriginalString;
            // The redirect joins its parameters with && and carries today's date, since the seeded
            // ExamTime is NOW().
            Assert.Equal("/Exam/JobMarkMessageLFRM.aspx?UserID=" + idCard + "&&JobID=" + job + "&&ExamTime=" + DateTime.Now.ToString("yyyy-MM-dd"), url);

            page = site.GetText(url);
            Assert.Contains("该面试为：" + name + "；客观题正确题数为：", page);
            Assert.Contains("参考答案", page);
            // The pass radio posts back on its own, and that postback records the pass.
            page = ExamData.Text(site.PostBack(url, page, new Dictionary<string, string> { { "rbtnPass", "rbtnPass" } }, "rbtnPass"));
            Assert.Contains("通过成功！", page);
            Assert.Equal(1, SqlHelper.Count("SELECT IsPass FROM JobInterviewMark WHERE JobID=@j AND UserID=@u", SqlHelper.P("@j", job), SqlHelper.P("@u", idCard)));
            // A new search shows the candidate's row as 通过.
            Assert.Matches(idCard + "((?!</tr>).)*>通过<", Post(site, List, site.GetText(List), new Dictionary<string, string> { { "ddlJob", job.ToString() }, { "btnSearch", "查询" } }));
        }
    }
}
