/*
 * Two end-to-end tests drive the plan exam page and the plan homework page through the same setup
 * sequence, and two more check each page's validation rules. The sequence is: step one saves the
 * base settings, step two adds a course with its per-difficulty counts, step three saves per-type
 * marks, then a paper is drawn and saved and the item is enabled. After each run the tests check
 * the stored rows with SQL. The helpers build the posted form fields by prefixing control names
 * with P or H. The exam tests share the fixed row with ExamID 16, so FreshExam16 must run before
 * step one.
 */
using System.Collections.Generic;
using LMS.DAL;
using Xunit;

namespace LMS.Tests
{
    /// <summary>Plan exams (SetPlanExam on Exam/TextPlan1.aspx, which always edits plan exam 16) and plan homework (SetHomeWork on Exam/homeworkText.aspx).</summary>
    public class PlanExamSetTests
    {
        /// <summary>
        /// Runs once, before any test in the class, so the site configuration is loaded before the
        /// first request or query.
        /// </summary>
        static PlanExamSetTests()
        {
            Site.UseSiteConfig();
        }

        private const string ExamUrl = "Exam/TextPlan1.aspx";
        private const string HomeUrl = "Exam/homeworkText.aspx";
        /// <summary>
        /// Every posted field name is one of these prefixes plus a control id, because each page
        /// hosts its form inside a user control.
        /// </summary>
        private const string P = "SetPlanExam1$";
        private const string H = "SetHomeWork1$";

        /// <summary>Plan exam 16, which the host page edits, present and without courses, paper or marks.</summary>
        private static void FreshExam16()
        {
            // INSERT IGNORE keeps an existing row 16 and its old name. Step one then overwrites
            // the name, which the first test checks against the new name.
            SqlHelper.Execute("INSERT IGNORE INTO PlanExamSet (ExamID, ExamName) VALUES (16, @n)", SqlHelper.P("@n", ExamData.NewName("计划")));
            // The deletes clear course rows, drawn questions and marks of type 2 left by earlier
            // runs, so the row-count assertions start from zero.
            SqlHelper.Execute("DELETE FROM PlanExamJoinTable WHERE ExamNameID=16");
            SqlHelper.Execute("DELETE FROM SameQuestion WHERE ExamNameID=16 AND Type=2");
            SqlHelper.Execute("DELETE FROM ExamQuestionMark WHERE ExamID=16 AND Type=2");
        }

        /// <summary>Step one of the plan exam: a fixed paper (统一考题) marked per type with the given single-choice and essay counts.</summary>
        private static Dictionary<string, string> ExamBase(string name, string radio, string answer)
        {
            // Only single-choice and essay counts are taken from the arguments; every other type
            // is 0. The time of 30 and pass mark of 60 are what the first test later finds in
            // PlanExamSet.
            return new Dictionary<string, string>
            {
                { P + "txtName", name }, { P + "txtTime", "30" }, { P + "txtPassMark", "60" }, { P + "ddlType", "2" }, { P + "txtReExam", "0" },
                { P + "ddlSetMarkType", "2" }, { P + "ddlGetType", "2" }, { P + "txtRadioNumber", radio }, { P + "txtCheckNumber", "0" },
                { P + "txtOptionsNumber", "0" }, { P + "txtAnswerNumber", answer }, { P + "txtClozeNumber", "0" }, { P + "btnAddBase", "保存考试信息" }
            };
        }

        /// <summary>A course row's count boxes (cloze too when withCloze), all 0 but single-choice and essay.</summary>
        private static Dictionary<string, string> Counts(string p, bool withCloze, int courseId, string radio, string radioEasy, string answerHard)
        {
            // Each numeric box is first set to "0" so the page gets a value for every field; the
            // overrides after the loops then set the tested counts.
            Dictionary<string, string> f = new Dictionary<string, string> { { p + "ddlSubject", courseId.ToString() }, { p + "btnAdd", "保存" } };
            foreach (string t in new[] { "Radio", "Check", "Opinions", "Answer" })
                foreach (string d in new[] { "Easy", "Commonly", "Hard" }) f[p + "txt" + t + d] = "0";
            foreach (string t in new[] { "CheckBoxs", "Opinions" }) f[p + "txt" + t] = "0";
            if (withCloze)
                foreach (string t in new[] { "Cloze", "ClozeEasy", "ClozeCommon", "ClozeHard" }) f[p + "txt" + t] = "0";
            f[p + "txtRadioButtons"] = radio;
            f[p + "txtRadioEasy"] = radioEasy;
            // The essay total and its hard count both get answerHard, so the essay part always
            // adds up. The single-choice total and its easy count are separate arguments, which
            // lets a test make them differ.
            f[p + "txtAnswer"] = answerHard;
            f[p + "txtAnswerHard"] = answerHard;
            return f;
        }

        /// <summary>Step two: the course chosen on the course panel; returns the page.</summary>
        private static string OnCourse(Site site, string url, string p, string page, int courseId)
        {
            // The course panel is reached in three posts: open step two, click add course, then
            // post again with the subject drop-down named as the control that raised the postback.
            page = ExamData.Click(site, url, page, p + "ibtnStepTwo");
            page = ExamData.Text(site.PostBack(url, page, new Dictionary<string, string> { { p + "btnAddCourse", "添加科目设置" } }));
            return ExamData.Text(site.PostBack(url, page, new Dictionary<string, string> { { p + "ddlSubject", courseId.ToString() } }, p + "ddlSubject"));
        }

        /// <summary>
        /// Per-type marks for step three. Only the single-choice and essay marks vary. The cloze
        /// box is sent only for the exam page, matching withCloze in Counts.
        /// </summary>
        private static Dictionary<string, string> Marks(string p, string radio, string answer, bool withCloze)
        {
            Dictionary<string, string> f = new Dictionary<string, string> { { p + "txtRadio", radio }, { p + "txtCheck", "0" }, { p + "txtOptions", "0" }, { p + "txtAnswers", answer }, { p + "btnAddMarkSet", "保存分数" } };
            if (withCloze) f[p + "txtClozes"] = "0";
            return f;
        }

        /// <summary>A new homework saved in step one: marked per type, total 100, one single-choice and one essay question.</summary>
        private static string NewHomeWork(Site site, string name)
        {
            // Loads the page fresh and submits step one in a single postback, with a total of 100,
            // one single-choice question and one essay question.
            return ExamData.Text(site.PostBack(HomeUrl, site.GetText(HomeUrl), new Dictionary<string, string>
            {
                { H + "txtName", name }, { H + "txtPassMark", "100" }, { H + "ddlSetMarkType", "2" }, { H + "txtRadioNumber", "1" }, { H + "txtCheckNumber", "0" },
                { H + "txtOptionsNumber", "0" }, { H + "txtAnswerNumber", "1" }, { H + "btnAddBase", "保存作业信息" }
            }));
        }

        private static int HomeWorkId(string name)
        {
            // SqlHelper.Count reads the first column as an int, so it returns the id of the
            // homework with that name.
            return SqlHelper.Count("SELECT HomeWorkID FROM HomeWorkSet WHERE HomeWorkName=@n", SqlHelper.P("@n", name));
        }

        [Fact]
        public void APlanExamIsSetUpWithACourseMarksAndAFixedPaperThenEnabled()
        {
            Site site = Site.SignedIn("CourseTypeSEE", "CourseSEE");
            int courseId = ExamData.Course(site);
            // The tests rely on these two questions being the easy single-choice and hard essay
            // questions: the drawn paper is checked for exactly those difficulties and ids.
            int radio = ExamData.Question(courseId, 1, 1), essay = ExamData.Question(courseId, 4, 3);
            FreshExam16();
            string name = ExamData.NewName("计划考试");

            string page = ExamData.Text(site.PostBack(ExamUrl, site.GetText(ExamUrl), ExamBase(name, "1", "1")));
            Assert.Contains("修改成功", page);
            page = OnCourse(site, ExamUrl, P, page, courseId);
            page = ExamData.Text(site.PostBack(ExamUrl, page, Counts(P, true, courseId, "1", "1", "1")));
            Assert.Contains("新增成功", page);
            // The saved course row shows one single-choice, two zeros and one essay. The exam row
            // has one extra 0 column, which the homework assertion does not check.
            Assert.Contains(">1</td><td>0</td><td>0</td><td>1</td><td>0</td>", page);

            page = ExamData.Click(site, ExamUrl, page, P + "ibrnStepThree");
            Assert.Contains("保存成功", ExamData.Text(site.PostBack(ExamUrl, page, Marks(P, "40", "60", true))));
            // The paper is drawn from the page as it was before the marks postback. The marks
            // saved there are checked later in the database, not on this page.
            page = ExamData.Click(site, ExamUrl, page, P + "btnGetQuestion");
            Assert.Contains("单选题</td><td>容易", page);
            Assert.Contains("问答题</td><td>困难", page);
            Assert.Contains("保存题目成功", ExamData.Text(site.PostBack(ExamUrl, page, new Dictionary<string, string> { { P + "btnSave", "保存试题" } })));
            Assert.Contains("保存成功", ExamData.Click(site, ExamUrl, page, P + "btnEnd"));

            // After enabling, the base settings from ExamBase are all stored on row 16, and State
            // is 1.
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM PlanExamSet WHERE ExamID=16 AND ExamName=@n AND State=1 AND SetType=2 AND SetMarkType=2"
                + " AND RadioButtons=1 AND Answer=1 AND PassMark=60 AND ExamTime=30", SqlHelper.P("@n", name)));
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM PlanExamJoinTable WHERE ExamNameID=16 AND CourseID=@c AND RadioEasy=1 AND AnswerHard=1", SqlHelper.P("@c", courseId)));
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM ExamQuestionMark WHERE ExamID=16 AND Type=2 AND Radio=40 AND Answer=60"));
            // The stored paper must be exactly the two questions created above, listed in id
            // order.
            Assert.Equal(radio + "," + essay, (string)SqlHelper.Scalar("SELECT GROUP_CONCAT(ThemaID ORDER BY ThemaID) FROM SameQuestion WHERE ExamNameID=16 AND Type=2"));
        }

        [Fact]
        public void APlanHomeWorkIsSetUpWithACourseMarksAndAPaperThenReleased()
        {
            Site site = Site.SignedIn("CourseTypeSEE", "CourseSEE");
            int courseId = ExamData.Course(site);
            int radio = ExamData.Question(courseId, 1, 1), essay = ExamData.Question(courseId, 4, 3);
            string name = ExamData.NewName("作业");

            string page = NewHomeWork(site, name);
            Assert.Contains("新增成功", page);
            // The homework id is read right after step one so every later assertion can target
            // this homework's own rows.
            int id = HomeWorkId(name);
            page = OnCourse(site, HomeUrl, H, page, courseId);
            page = ExamData.Text(site.PostBack(HomeUrl, page, Counts(H, false, courseId, "1", "1", "1")));
            Assert.Contains("新增成功", page);
            // Unlike the exam page, the homework page needs step two reopened before the saved
            // course row is shown.
            page = ExamData.Click(site, HomeUrl, page, H + "ibtnStepTwo");
            Assert.Contains(">1</td><td>0</td><td>0</td><td>1</td>", page);

            page = ExamData.Click(site, HomeUrl, page, H + "ibrnStepThree");
            Assert.Contains("保存成功", ExamData.Text(site.PostBack(HomeUrl, page, Marks(H, "40", "60", false))));
            page = ExamData.Click(site, HomeUrl, page, H + "btnGetQuestion");
            Assert.Contains("单选题</td><td>容易", page);
            Assert.Contains("问答题</td><td>困难", page);
            Assert.Contains("保存题目成功", ExamData.Text(site.PostBack(HomeUrl, page, new Dictionary<string, string> { { H + "btnSave", "保存试题" } })));
            Assert.Contains("保存成功", ExamData.Click(site, HomeUrl, page, H + "btnEnd"));

            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM HomeWorkSet WHERE HomeWorkID=@h AND State=1 AND Mark=100 AND SetMarkType=2 AND RadioButtons=1 AND Answer=1",
                SqlHelper.P("@h", id)));
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM HomeWorkSetJoinTable WHERE HomeWorkID=@h AND CourseID=@c AND RadioEasy=1 AND AnswerHard=1",
                SqlHelper.P("@h", id), SqlHelper.P("@c", courseId)));
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM HomeWorkQuestionMark WHERE HomeWorkID=@h AND Radio=40 AND Answer=60", SqlHelper.P("@h", id)));
            Assert.Equal(radio + "," + essay, (string)SqlHelper.Scalar("SELECT GROUP_CONCAT(ThemaID ORDER BY ThemaID) FROM SameHomeWorkQuestion WHERE HomeWorkID=@h",
                SqlHelper.P("@h", id)));
        }

        [Fact]
        public void PlanExamNeedsCourseCountsThatAddUpAndFitMarksOf100AndItsPaperBeforeItIsEnabled()
        {
            Site site = Site.SignedIn("CourseTypeSEE", "CourseSEE");
            int courseId = ExamData.Course(site);
            // There are two easy single-choice questions in the bank. The count of 2 below is
            // therefore rejected against the step-one total of 1, not against the bank.
            ExamData.Question(courseId, 1, 1);
            ExamData.Question(courseId, 1, 1);
            ExamData.Question(courseId, 4, 3);
            FreshExam16();
            string name = ExamData.NewName("计划考试");
            string page = OnCourse(site, ExamUrl, P, ExamData.Text(site.PostBack(ExamUrl, site.GetText(ExamUrl), ExamBase(name, "1", "1"))), courseId);

            // A total of 1 with an easy count of 0 breaks the rule that the total equals the sum
            // of its difficulty counts.
            Assert.Contains("单选题量总数不等各类型的和", ExamData.Text(site.PostBack(ExamUrl, page, Counts(P, true, courseId, "1", "0", "1"))));
            Assert.Contains("单选题数超过单选剩余题数", ExamData.Text(site.PostBack(ExamUrl, page, Counts(P, true, courseId, "2", "2", "1"))));
            // Neither rejected post may leave a course row behind.
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM PlanExamJoinTable WHERE ExamNameID=16"));
            page = ExamData.Text(site.PostBack(ExamUrl, page, Counts(P, true, courseId, "1", "1", "1")));
            Assert.Contains("新增成功", page);

            page = ExamData.Click(site, ExamUrl, page, P + "ibrnStepOne");
            // Going back to step one, a single-choice total of 0 is refused because the course
            // already holds 1.
            Assert.Contains("单选数小于已设题数", ExamData.Text(site.PostBack(ExamUrl, page, ExamBase(name, "0", "1"))));
            page = ExamData.Click(site, ExamUrl, page, P + "ibrnStepThree");
            // 30 + 60 = 90, which is not 100, so no marks row is written.
            Assert.Contains("总分数不等100", ExamData.Text(site.PostBack(ExamUrl, page, Marks(P, "30", "60", true))));
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM ExamQuestionMark WHERE ExamID=16 AND Type=2"));
            Assert.Contains("您没有生成试题", ExamData.Click(site, ExamUrl, page, P + "btnEnd"));
            // Count reads State itself: 0 means the exam stayed disabled after the refused enable.
            Assert.Equal(0, SqlHelper.Count("SELECT State FROM PlanExamSet WHERE ExamID=16"));
        }

        [Fact]
        public void HomeWorkNeedsANewNameMarksAddingUpToItsTotalAndAFullPaper()
        {
            Site site = Site.SignedIn("CourseTypeSEE", "CourseSEE");
            int courseId = ExamData.Course(site);
            int radio = ExamData.Question(courseId, 1, 1);
            ExamData.Question(courseId, 4, 3);
            string name = ExamData.NewName("作业");
            string page = NewHomeWork(site, name);
            // A second step one with the same name is refused, and only one HomeWorkSet row
            // exists.
            Assert.Contains("该作业名称已经存在", NewHomeWork(site, name));
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM HomeWorkSet WHERE HomeWorkName=@n", SqlHelper.P("@n", name)));
            int id = HomeWorkId(name);
            // Enabling before any paper exists is refused.
            Assert.Contains("您没有生成试题", ExamData.Click(site, HomeUrl, page, H + "btnEnd"));

            page = OnCourse(site, HomeUrl, H, page, courseId);
            page = ExamData.Text(site.PostBack(HomeUrl, page, Counts(H, false, courseId, "1", "1", "1")));
            page = ExamData.Click(site, HomeUrl, page, H + "ibrnStepThree");
            // The homework total was set to 100, so 30 + 60 is refused and 40 + 60 is accepted.
            Assert.Contains("总分数不等设置分数", ExamData.Text(site.PostBack(HomeUrl, page, Marks(H, "30", "60", false))));
            Assert.Contains("保存成功", ExamData.Text(site.PostBack(HomeUrl, page, Marks(H, "40", "60", false))));

            // The single-choice question leaves the bank before the draw: the paper is one question short.
            SqlHelper.Execute("UPDATE ExamQuestion SET State=0 WHERE ThemaID=@t", SqlHelper.P("@t", radio));
            page = ExamData.Click(site, HomeUrl, page, H + "btnGetQuestion");
            Assert.Contains("保存题目成功", ExamData.Text(site.PostBack(HomeUrl, page, new Dictionary<string, string> { { H + "btnSave", "保存试题" } })));
            Assert.Contains("该作业生成的单选题数不等已设作业的单选题数", ExamData.Click(site, HomeUrl, page, H + "btnEnd"));
            // The short paper still saves, but enabling is refused and State stays 0.
            Assert.Equal(0, SqlHelper.Count("SELECT State FROM HomeWorkSet WHERE HomeWorkID=@h", SqlHelper.P("@h", id)));
        }
    }
}
