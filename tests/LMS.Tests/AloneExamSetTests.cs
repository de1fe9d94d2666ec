/*
 * Drives the stand-alone exam wizard (Exam/AddAloneExamSet.aspx) and the ability exam page
 * (Exam/Text1.aspx) by posting forms, then checks the page text and the database rows through
 * SqlHelper. Base, Counts and Marks build the form fields of the three steps. NewExamWithCourse
 * and AbilityPaper chain the postbacks, each step posting the page text the step before returned,
 * so a step fails if an earlier one did not succeed. Field names are the controls' posted names,
 * prefixed with the user control's id (P or A).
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
    public class AloneExamSetTests
    {
        /// <summary>
        /// Runs once, before the first test or helper of this class reaches Site or SqlHelper.
        /// </summary>
        static AloneExamSetTests()
        {
            Site.UseSiteConfig();
        }

        private const string Url = "Exam/AddAloneExamSet.aspx";
        /// <summary>
        /// Posted names of controls inside the SetAloneExam1 user control take this prefix, for
        /// example "SetAloneExam1$txtName"; A does the same for SetAbilityExam1 on Text1.aspx.
        /// </summary>
        private const string P = "SetAloneExam1$";
        private const string A = "SetAbilityExam1$";

        /// <summary>Step one's fields: a fixed paper (统一考题) marked per type, one single-choice and one essay question.</summary>
        private static Dictionary<string, string> Base(string name, string start, string radio)
        {
            // ddlType "2" goes with zero retakes: the retake test switches it to "1" and is then
            // refused with zero. The btnAddBase entry names the button being clicked, which is how
            // the posted form tells the page which handler to run.
            return new Dictionary<string, string>
            {
                { P + "txtName", name }, { P + "txtStratTime", start }, { P + "txtEndTime", "2030-01-01 09:00" }, { P + "txtTime", "30" },
                { P + "txtPassMark", "60" }, { P + "ddlType", "2" }, { P + "txtReExam", "0" }, { P + "ddlSetMarkType", "2" }, { P + "ddlGetType", "2" },
                { P + "txtRadioNumber", radio }, { P + "txtCheckNumber", "0" }, { P + "txtOptionsNumber", "0" }, { P + "txtAnswerNumber", "1" },
                { P + "txtClozeNumber", "0" }, { P + "btnAddBase", "保存考试信息" }
            };
        }

        /// <summary>The twenty count boxes of a course row (control prefix p), all 0 but single-choice easy and essay hard.</summary>
        private static Dictionary<string, string> Counts(string p, string radio, string radioEasy, string answerHard)
        {
            Dictionary<string, string> f = new Dictionary<string, string>();
            // Every one of the twenty boxes gets "0" first (eight here plus four types times three
            // levels below), so no box posts empty; the four overrides then set only the wanted
            // slots.
            foreach (string t in new[] { "RadioButtons", "CheckBoxs", "Opinions", "Answer", "Cloze", "ClozeEasy", "ClozeCommon", "ClozeHard" }) f[p + "txt" + t] = "0";
            foreach (string t in new[] { "Radio", "Check", "Opinions", "Answer" })
                foreach (string d in new[] { "Easy", "Commonly", "Hard" }) f[p + "txt" + t + d] = "0";
            f[p + "txtRadioButtons"] = radio;
            f[p + "txtRadioEasy"] = radioEasy;
            // The essay total and its hard count get the same value, as do the single-choice total
            // and easy count, so each total equals the sum of its levels; Counts(P, "1", "1", "1")
            // asks for one easy single-choice and one hard essay.
            f[p + "txtAnswer"] = answerHard;
            f[p + "txtAnswerHard"] = answerHard;
            return f;
        }

        /// <summary>A new exam saved in step one and the course's counts saved in step two; returns the page.</summary>
        private static string NewExamWithCourse(Site site, int courseId, string name, string radio, string courseRadio)
        {
            // Step one on a freshly fetched page; "新增成功" confirms the exam row was saved before
            // step two is opened.
            string page = ExamData.Text(site.PostBack(Url, site.GetText(Url), Base(name, "2026-01-01 09:00", radio)));
            Assert.Contains("新增成功", page);
            page = ExamData.Click(site, Url, page, P + "ibtnStepTwo");
            page = ExamData.Text(site.PostBack(Url, page, new Dictionary<string, string> { { P + "btnAddCourse", "添加科目设置" } }));
            // The dropdown is given as the postback's source, so the page handles the course
            // change before the counts are posted with the same course.
            page = ExamData.Text(site.PostBack(Url, page, new Dictionary<string, string> { { P + "ddlSubject", courseId.ToString() } }, P + "ddlSubject"));
            // The course's single-choice count is both its total and its easy count; its essays
            // are fixed at one hard question.
            Dictionary<string, string> f = Counts(P, courseRadio, courseRadio, "1");
            f[P + "ddlSubject"] = courseId.ToString();
            f[P + "btnAdd"] = "保存";
            return ExamData.Text(site.PostBack(Url, page, f));
        }

        private static Dictionary<string, string> Marks(string p, string radio, string answer)
        {
            // Only single-choice and essay get marks; 40 and 60 make 100, which the ability page
            // requires (30 and 60 is refused as "总分数不等100").
            return new Dictionary<string, string> { { p + "txtRadio", radio }, { p + "txtCheck", "0" }, { p + "txtOptions", "0" }, { p + "txtAnswers", answer }, { p + "txtClozes", "0" } };
        }

        private static int ExamId(string table, string name)
        {
            // The table name is joined into the SQL because a parameter cannot name a table;
            // callers pass only fixed names. The exam is found by name, which the page keeps
            // unique ("该考试名称已经存在").
            return Convert.ToInt32(SqlHelper.Scalar("SELECT ExamID FROM " + table + " WHERE ExamName=@n", SqlHelper.P("@n", name)));
        }

        [Fact]
        public void AStandAloneExamIsSetUpWithCourseMarksFixedPaperAndCandidatesThenListedEditedAndDeleted()
        {
            Site site = Site.SignedIn("CourseTypeSEE", "CourseSEE", "AloneExamSetLFRMSEE");
            int courseId = ExamData.Course(site);
            // The paper checks below read these as a single-choice easy question and a hard essay,
            // one for each slot the counts ask for.
            int radio = ExamData.Question(courseId, 1, 1), essay = ExamData.Question(courseId, 4, 3);
            string name = ExamData.NewName("单独");
            string page = NewExamWithCourse(site, courseId, name, "1", "1");
            Assert.Contains("新增考试试题设置成功", page);
            int examId = ExamId("AloneExamSet", name);

            // Step three: marks of 40 and 60 saved, then the fixed paper drawn, whose rows must
            // show the type and level asked for.
            page = ExamData.Click(site, Url, page, P + "ibrnStepThree");
            Dictionary<string, string> marks = Marks(P, "40", "60");
            marks[P + "btnAddMarkSet"] = "保存分数";
            Assert.Contains("保存成功", ExamData.Text(site.PostBack(Url, page, marks)));
            page = ExamData.Click(site, Url, page, P + "btnGetQuestion");
            Assert.Contains("单选题</td><td>容易", page);
            Assert.Contains("问答题</td><td>困难", page);
            Assert.Contains("保存题目成功", ExamData.Text(site.PostBack(Url, page, new Dictionary<string, string> { { P + "btnSave", "保存试题" } })));

            // Candidates: a unit ticked in the chooser that the step opens, then the list rebuilt from it.
            string unit = ExamData.NewName("单位"), candidate = Site.NewUnit(unit, "")[1];
            string chooser = "UserControls/ChooseUserQuery.aspx?type=3&ComeId=" + examId;
            string choose = site.GetText(chooser);
            // Finds the tree checkbox whose link text is the new unit; posting its name with "on"
            // ticks it.
            string box = Regex.Match(choose, "name=\"(TreeView1_cs_[0-9_]+)\" type=\"checkbox\" /><a[^>]*>" + unit + "<").Groups[1].Value;
            Assert.Contains("保存成功", ExamData.Text(site.PostBack(chooser, choose, new Dictionary<string, string> { { box, "on" }, { "btnSave", "保存" } })));
            page = ExamData.Text(site.PostBack(Url, page, new Dictionary<string, string> { { P + "btnAddUsers", "考试人员" } }));
            page = ExamData.Text(site.PostBack(Url, page, new Dictionary<string, string> { { P + "btnBindData", "刷新" } }));
            Assert.Contains(unit, page);
            // GROUP_CONCAT over the exam's candidates equals the one new user only when exactly
            // that user was added.
            Assert.Equal(candidate, (string)SqlHelper.Scalar("SELECT GROUP_CONCAT(UserID) FROM AloneExamUsers WHERE ExamID=@e", SqlHelper.P("@e", examId)));

            // ctl02 is the first data row of the grid (ctl01 is its header). Enabling sets state
            // to 1, copies the drawn paper into SameQuestion as Type 4 rows and leaves a message
            // (Comefrom 4) for the candidate, keyed by the exam id as text.
            Assert.Contains("保存成功", ExamData.Click(site, Url, page, P + "btnEnd", new Dictionary<string, string> { { P + "gvUser$ctl02$chkSel", "on" } }));
            Assert.Equal(1, SqlHelper.Count("SELECT state FROM AloneExamSet WHERE ExamID=@e", SqlHelper.P("@e", examId)));
            Assert.Equal(radio + "," + essay, (string)SqlHelper.Scalar("SELECT GROUP_CONCAT(ThemaID ORDER BY ThemaID) FROM SameQuestion WHERE ExamNameID=@e AND Type=4",
                SqlHelper.P("@e", examId)));
            Assert.Equal(candidate, (string)SqlHelper.Scalar("SELECT RecID FROM SMessage WHERE Comefrom=4 AND URLText2=@e", SqlHelper.P("@e", examId.ToString())));

            string list = ExamData.Text(site.PostBack("Exam/AloneExamSetLFRM.aspx", site.GetText("Exam/AloneExamSetLFRM.aspx"),
                new Dictionary<string, string> { { "txtExamName", name }, { "btnSearch", "查询" } }));
            // The columns expected are name, start, end, duration 30, pass mark 60, retakes 0,
            // enabled, fixed paper, any one cell, then per-exam marks.
            Assert.Matches(Regex.Escape(name) + "</td><td>2026-01-01 09:00</td><td>2030-01-01 09:00</td><td>30</td><td>60</td><td>0</td><td><font color='green'>启用</font></td><td>统一考题</td>"
                + "<td>[^<]*</td><td>单独设置分数</td>", list);
            // Chosen in the exam list, the exam is the only row, though another exam exists.
            SqlHelper.Execute("INSERT INTO AloneExamSet (ExamName, StartTime, EndTime) VALUES (@n, NOW(), NOW())", SqlHelper.P("@n", ExamData.NewName("单独")));
            // With a second exam present, a single checkbox row shows that choosing from
            // ddlSubject filters the list to that exam.
            string chosen = ExamData.Text(site.PostBack("Exam/AloneExamSetLFRM.aspx", site.GetText("Exam/AloneExamSetLFRM.aspx"),
                new Dictionary<string, string> { { "ddlSubject", examId.ToString() } }, "ddlSubject"));
            Assert.Single(Regex.Matches(chosen, "\\$chkSel\""));
            Assert.Contains(name + "</td>", chosen);

            page = site.GetText(Url + "?id=" + examId);
            Assert.Contains("value=\"" + name + "\"", page);
            Dictionary<string, string> edit = Base(name, "2026-02-01 09:00", "1");
            edit[P + "txtPassMark"] = "70";
            Assert.Contains("修改成功", ExamData.Text(site.PostBack(Url + "?id=" + examId, page, edit)));
            // The query selects PassMark itself, so 70 is the stored mark after the edit.
            Assert.Equal(70, SqlHelper.Count("SELECT PassMark FROM AloneExamSet WHERE ExamID=@e", SqlHelper.P("@e", examId)));

            // Its course stopped, the stored paper shown again still pages, and saving it is refused without losing it.
            SqlHelper.Execute("UPDATE Course SET State=0 WHERE CourseID=@c", SqlHelper.P("@c", courseId));
            // With the course stopped, drawing shows "该课程已删除"; a pager postback (argument "1")
            // must still render, and saving is refused while both stored SameQuestion rows stay.
            string edited = Url + "?id=" + examId;
            page = ExamData.Click(site, edited, site.GetText(edited), P + "btnGetQuestion");
            Assert.Contains("该课程已删除", page);
            page = ExamData.Text(site.PostBack(edited, page, new Dictionary<string, string> { { "__EVENTARGUMENT", "1" } }, P + "myAspNetPager"));
            Assert.Contains("考试设置中存在停用的科目", ExamData.Text(site.PostBack(edited, page, new Dictionary<string, string> { { P + "btnSave", "保存试题" } })));
            Assert.Equal(2, SqlHelper.Count("SELECT COUNT(*) FROM SameQuestion WHERE ExamNameID=@e AND Type=4", SqlHelper.P("@e", examId)));

            // Posts to the list page as it was after the name search, ticking its first row; the
            // sum below is zero only when the exam, its course rows and its candidates are all
            // gone.
            Assert.Contains("删除成功", ExamData.Text(site.PostBack("Exam/AloneExamSetLFRM.aspx", list,
                new Dictionary<string, string> { { "txtExamName", name }, { "gvExamName$ctl02$chkSel", "on" }, { "btnDel", "删除" } })));
            Assert.Equal(0, SqlHelper.Count("SELECT (SELECT COUNT(*) FROM AloneExamSet WHERE ExamID=@e) + (SELECT COUNT(*) FROM AloneExamSetJoinTable WHERE ExamNameID=@e)"
                + " + (SELECT COUNT(*) FROM AloneExamUsers WHERE ExamID=@e)", SqlHelper.P("@e", examId)));
        }

        [Fact]
        public void AnAbilityExamIsSetUpWithCountsMarksAndADrawnPaper()
        {
            Site site = Site.SignedIn("CourseTypeSEE", "CourseSEE");
            int courseId = ExamData.Course(site);
            int radio = ExamData.Question(courseId, 1, 1), essay = ExamData.Question(courseId, 4, 3);
            string name = ExamData.NewName("能力");
            // One single-choice question marked 40 plus one hard essay marked 60.
            string page = AbilityPaper(site, courseId, name, "1", "40");
            Assert.Contains("单选题</td><td>容易", page);
            // the drawn paper kept (保存试题) before the exam is saved
            page = ExamData.Text(site.PostBack("Exam/Text1.aspx", page, new Dictionary<string, string> { { A + "btnSave", "保存试题" } }));
            Assert.Contains("保存题目成功", page);
            Assert.Contains("新增考试设置成功", ExamData.Click(site, "Exam/Text1.aspx", page, A + "btnAdd"));

            int examId = ExamId("AbilitiesExamSet", name);
            // The stored row carries the counts of Counts(A, "1", "1", "1") and the choices
            // AbilityPaper posted: fixed paper (2), marks per type (2), pass mark 60.
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM AbilitiesExamSet WHERE ExamID=@e AND CourseID=@c AND RadioButtons=1 AND RadioEasy=1 AND Answer=1 AND AnswerHard=1"
                + " AND SetType=2 AND SetMarkType=2 AND PassMark=60", SqlHelper.P("@e", examId), SqlHelper.P("@c", courseId)));
            // Ability exams keep their marks as Type 3, and their paper as Type 3 SameQuestion
            // rows.
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM ExamQuestionMark WHERE ExamID=@e AND Type=3 AND Radio=40 AND Answer=60", SqlHelper.P("@e", examId)));
            Assert.Equal(radio + "," + essay, (string)SqlHelper.Scalar("SELECT GROUP_CONCAT(ThemaID ORDER BY ThemaID) FROM SameQuestion WHERE ExamNameID=@e AND Type=3",
                SqlHelper.P("@e", examId)));

            // the next new exam, on another course, draws its own paper
            int other = ExamData.Course(site);
            int otherRadio = ExamData.Question(other, 1, 1);
            ExamData.Question(other, 4, 3);
            // A second new exam on another course must show only that course's question, not the
            // previous exam's paper.
            string next = AbilityPaper(site, other, ExamData.NewName("能力"), "1", "40");
            Assert.Contains((string)SqlHelper.Scalar("SELECT Question FROM ExamQuestion WHERE ThemaID=@q", SqlHelper.P("@q", otherRadio)), next);
            Assert.DoesNotContain((string)SqlHelper.Scalar("SELECT Question FROM ExamQuestion WHERE ThemaID=@q", SqlHelper.P("@q", radio)), next);
        }

        [Fact]
        public void StandAloneExamNeedsTimesRetakesNamesCountsWithinTotalsAndBankAndItsPaperBeforeItIsEnabled()
        {
            Site site = Site.SignedIn("CourseTypeSEE", "CourseSEE", "AloneExamSetLFRMSEE");
            int courseId = ExamData.Course(site);
            ExamData.Question(courseId, 1, 1);
            ExamData.Question(courseId, 1, 1);
            ExamData.Question(courseId, 4, 3);
            string name = ExamData.NewName("单独");
            // An empty start time is refused, and so is a retake type with zero retakes.
            Assert.Contains("考试开始或结束时间不能为空", ExamData.Text(site.PostBack(Url, site.GetText(Url), Base(name, "", "1"))));
            Dictionary<string, string> retake = Base(name, "2026-01-01 09:00", "1");
            retake[P + "ddlType"] = "1";
            Assert.Contains("重考次数至少为1", ExamData.Text(site.PostBack(Url, site.GetText(Url), retake)));

            // Two single-choice questions from the course where the exam has one.
            string page = NewExamWithCourse(site, courseId, name, "1", "2");
            Assert.Contains("单选题数超过单选剩余题数", page);
            int examId = ExamId("AloneExamSet", name);
            // The exam row saved in step one remains, but the refused course counts added no row.
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM AloneExamSetJoinTable WHERE ExamNameID=@e", SqlHelper.P("@e", examId)));
            Dictionary<string, string> f = Counts(P, "1", "1", "1");
            f[P + "ddlSubject"] = courseId.ToString();
            f[P + "btnAdd"] = "保存";
            page = ExamData.Text(site.PostBack(Url, page, f));
            Assert.Contains("新增考试试题设置成功", page);

            // Enabling is refused first for no drawn paper, then, with the course's essays
            // stopped, for a bank too small; state stays 0 both times.
            Assert.Contains("您没有生成试题", ExamData.Click(site, Url, page, P + "btnEnd"));
            SqlHelper.Execute("UPDATE ExamQuestion SET State=0 WHERE CourseID=@c AND Type=4", SqlHelper.P("@c", courseId));
            Assert.Contains("题库中该科目题目数量不足", ExamData.Click(site, Url, page, P + "btnEnd"));
            Assert.Equal(0, SqlHelper.Count("SELECT state FROM AloneExamSet WHERE ExamID=@e", SqlHelper.P("@e", examId)));

            Assert.Contains("该考试名称已经存在", ExamData.Text(site.PostBack(Url, site.GetText(Url), Base(name, "2026-01-01 09:00", "1"))));
        }

        [Fact]
        public void AbilityExamNeedsMarksOf100AFullDrawnPaperAndANewName()
        {
            Site site = Site.SignedIn("CourseTypeSEE", "CourseSEE");
            int courseId = ExamData.Course(site);
            ExamData.Question(courseId, 1, 1);
            ExamData.Question(courseId, 4, 3);
            string name = ExamData.NewName("能力");
            // 30 plus 60 makes 90, so the add is refused.
            Assert.Contains("总分数不等100", ExamData.Click(site, "Exam/Text1.aspx", AbilityPaper(site, courseId, name, "1", "30"), A + "btnAdd"));
            // Two single-choice questions asked of a bank holding one: the drawn paper is short.
            Assert.Contains("统一考试生成的单选题数和设置的不相等", ExamData.Click(site, "Exam/Text1.aspx", AbilityPaper(site, courseId, name, "2", "20"), A + "btnAdd"));
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM AbilitiesExamSet WHERE ExamName=@n", SqlHelper.P("@n", name)));

            Assert.Contains("新增考试设置成功", ExamData.Click(site, "Exam/Text1.aspx", AbilityPaper(site, courseId, name, "1", "40"), A + "btnAdd"));
            // A second add with the same name and course is refused, leaving one row.
            Assert.Contains("该科设置已经存在", ExamData.Click(site, "Exam/Text1.aspx", AbilityPaper(site, courseId, name, "1", "40"), A + "btnAdd"));
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM AbilitiesExamSet WHERE ExamName=@n", SqlHelper.P("@n", name)));
        }

        /// <summary>A new ability exam on Text1.aspx: course chosen, fixed paper marked per type, counts (the essays hard, marked 60) entered and the paper drawn.</summary>
        internal static string AbilityPaper(Site site, int courseId, string name, string radio, string radioMark, string essays = "1")
        {
            const string url = "Exam/Text1.aspx";
            string page = ExamData.Text(site.PostBack(url, site.GetText(url), new Dictionary<string, string> { { A + "ddlSubject", courseId.ToString() } }, A + "ddlSubject"));
            page = ExamData.Text(site.PostBack(url, page, new Dictionary<string, string> { { A + "ddlSubject", courseId.ToString() }, { A + "ddlGetType", "2" } }, A + "ddlGetType"));
            page = ExamData.Text(site.PostBack(url, page, new Dictionary<string, string> { { A + "ddlSubject", courseId.ToString() }, { A + "ddlGetType", "2" }, { A + "ddlSetMarkType", "2" } }, A + "ddlSetMarkType"));
            page = ExamData.Click(site, url, page, A + "ibtnStepTwo", new Dictionary<string, string>
            {
                { A + "txtName", name }, { A + "ddlSubject", courseId.ToString() }, { A + "ddlGetType", "2" }, { A + "ddlSetMarkType", "2" },
                { A + "txtTime", "20" }, { A + "txtPassMark", "60" }, { A + "txtReExam", "0" }
            });
            page = ExamData.Click(site, url, page, A + "ibrnStepThree", Counts(A, radio, radio, essays));
            Dictionary<string, string> marks = Marks(A, radioMark, essays == "0" ? "0" : "60");
            marks[A + "btnGetQuestion"] = "④生成统一试题";
            return ExamData.Text(site.PostBack(url, page, marks));
        }
    }
}
