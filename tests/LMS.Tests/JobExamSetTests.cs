/*
 * Drives the job exam setup page through HTTP postbacks in a signed-in Site session and checks the
 * results in the database through SqlHelper. ExamData builds what the page needs: a course created
 * and enabled through the course pages, questions inserted straight into that course's bank, and
 * helpers for image-button clicks and grid row links. Each response body is passed into the next
 * PostBack as the page, so the calls must follow the page's own order: save basic info, go to step
 * two, open the course panel, choose the course, save counts, pick questions, then finish. Names
 * get a random suffix so they stay distinct across runs, which the page's uniqueness checks
 * require.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using LMS.DAL;
using Xunit;

namespace LMS.Tests
{
    /// <summary>A course made through the course pages, with questions in its bank (no page here adds them).</summary>
    internal static class ExamData
    {
        public static string NewName(string prefix)
        {
            // The "N" format gives 32 hex digits with no hyphens, and the first eight become the
            // suffix, so NewName("x") is x followed by eight hex digits.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        public static string Text(System.Net.Http.HttpResponseMessage r)
        {
            // The status is checked before the body is read; .Result blocks until the read
            // completes.
            Site.Assert200(r, "Exam");
            return r.Content.ReadAsStringAsync().Result;
        }

        /// <summary>A type, a course of it (wizard step one), an attachment and the preview that enables it; returns the course id.</summary>
        public static int Course(Site site)
        {
            string type = NewName("类别");
            // The GET supplies the form state that the postback sends back. The page response is
            // not parsed, so the type id is then looked up by its unique name.
            Text(site.PostBack("Course/CourseTypeEFRM.aspx?id=0", site.GetText("Course/CourseTypeEFRM.aspx?id=0"), new Dictionary<string, string> { { "txtCourseTypeName", type }, { "btnOK", "保存" } }));
            int typeId = Convert.ToInt32(SqlHelper.Scalar("SELECT TypeID FROM CourseType WHERE Name=@n", SqlHelper.P("@n", type)));
            string answer = Text(site.PostBack("Course/CourseEFRM.aspx", site.GetText("Course/CourseEFRM.aspx"), new Dictionary<string, string>
            {
                { "txtName", NewName("课程") }, { "ddlTypeID", typeId.ToString() }, { "txtMinutes", "30" }, { "txtCost", "1" }, { "txtPoint", "1" },
                { "txtCredit", "1" }, { "rbtIsCanApply", "1" }, { "rbtIsMustExam", "0" }, { "rbtState", "0" }, { "txtDescrip", "描述" }, { "btnSave", "保存" }
            }));
            // The course id comes from response script that sets the hidden hideCourseId field;
            // with no match the group is empty and int.Parse throws, which fails the test.
            int courseId = int.Parse(Regex.Match(answer, "getElementById\\('hideCourseId'\\)\\.value=([0-9]+)").Groups[1].Value);
            // The attachment row is added directly before the preview postback, which must then
            // report that enabling succeeded.
            SqlHelper.Execute("INSERT INTO CourseAdjunct (CourseID, FileType, FileName, FilePath) VALUES (@id, 'doc', '讲义', 'a.doc')", SqlHelper.P("@id", courseId));
            string preview = "Course/CoursePreview.aspx?id=" + courseId;
            Assert.Contains("设置启用成功", Text(site.PostBack(preview, site.GetText(preview), new Dictionary<string, string> { { "btnOn", "设为启用" } })));
            return courseId;
        }

        /// <summary>An enabled question of the course's bank; returns its ThemaID.</summary>
        public static int Question(int courseId, int type, int difficulty)
        {
            // The question text is a fresh unique name, so RowLink can later find its grid row by
            // that text.
            return SqlHelper.Insert("INSERT INTO ExamQuestion (CourseID, Type, Question, Answer, Difficulty, State, CreateTime) VALUES (@c, @t, @q, 'A', @d, 1, NOW())",
                SqlHelper.P("@c", courseId), SqlHelper.P("@t", type), SqlHelper.P("@q", NewName("题")), SqlHelper.P("@d", difficulty));
        }

        /// <summary>Posts the page with an image button clicked.</summary>
        public static string Click(Site site, string url, string page, string imageButton, Dictionary<string, string> fields = null)
        {
            // An image button posts its click point as name.x and name.y, and setting both marks
            // it as clicked; a dictionary passed in is changed in place.
            Dictionary<string, string> f = fields ?? new Dictionary<string, string>();
            f[imageButton + ".x"] = "1";
            f[imageButton + ".y"] = "1";
            return Text(site.PostBack(url, page, f));
        }

        /// <summary>The postback target of the row link in the grid row showing text.</summary>
        public static string RowLink(string page, string grid, string text, string link)
        {
            // Singleline lets . cross newlines, while ((?!</tr>).)* keeps the match inside one
            // row, so the text and the __doPostBack link must sit in the same tr. Group 3 captures
            // the target between HTML-encoded quotes, e.g. SetJobExam1$gvDataSource$ctl02$lbtnAdd.
            // grid is inserted unescaped, so callers pass it already regex-escaped.
            Match m = Regex.Match(page, "<tr[^>]*>((?!</tr>).)*" + Regex.Escape(text) + "((?!</tr>).)*__doPostBack\\(&#39;(" + grid + "\\$ctl[0-9]+\\$" + link + ")&#39;", RegexOptions.Singleline);
            Assert.True(m.Success, text + " not in " + grid);
            return m.Groups[3].Value;
        }
    }

    public class JobExamSetTests
    {
        static JobExamSetTests()
        {
            // A static constructor runs once, before the first test of this class touches Site.
            Site.UseSiteConfig();
        }

        private const string Url = "Exam/AddJobExamSet.aspx";

        /// <summary>
        /// These are the step-one fields, with the time fixed at 30 and the checkbox and options
        /// totals at 0; only the radio and answer totals vary.
        /// </summary>
        private static Dictionary<string, string> Base(string post, string name, string radio, string answer)
        {
            return new Dictionary<string, string>
            {
                { "SetJobExam1$txtPostName", post }, { "SetJobExam1$txtName", name }, { "SetJobExam1$txtTime", "30" }, { "SetJobExam1$txtRadioNumber", radio },
                { "SetJobExam1$txtCheckNumber", "0" }, { "SetJobExam1$txtOptionsNumber", "0" }, { "SetJobExam1$txtAnswerNumber", answer }, { "SetJobExam1$btnAddBase", "保存" }
            };
        }

        /// <summary>A new exam with its basic info saved, on the course panel of step two with the course chosen.</summary>
        private static string NewExamOnCourse(Site site, int courseId, string post, string name)
        {
            // Basic info is saved with one radio question and one answer question.
            string page = ExamData.Text(site.PostBack(Url, site.GetText(Url), Base(post, name, "1", "1")));
            Assert.Contains("新增成功", page);
            // The step-two image button comes first, then btnAddCourse opens the course panel.
            // Choosing the subject names ddlSubject as the fourth argument, which reloads the
            // panel for that course.
            page = ExamData.Click(site, Url, page, "SetJobExam1$ibtnStepTwo");
            page = ExamData.Text(site.PostBack(Url, page, new Dictionary<string, string> { { "SetJobExam1$btnAddCourse", "x" } }));
            return ExamData.Text(site.PostBack(Url, page, new Dictionary<string, string> { { "SetJobExam1$ddlSubject", courseId.ToString() } }, "SetJobExam1$ddlSubject"));
        }

        /// <summary>
        /// All twelve type-by-difficulty boxes and the four type totals start at 0; then the radio
        /// total, radio easy, answer total and answer hard are set. The page checks each total
        /// against its split, e.g. Counts(c, "1", "0", "1", "1") leaves a radio total of 1 against
        /// 0+0+0, and the page refuses it.
        /// </summary>
        private static Dictionary<string, string> Counts(int courseId, string radio, string radioEasy, string answer, string answerHard)
        {
            Dictionary<string, string> f = new Dictionary<string, string> { { "SetJobExam1$ddlSubject", courseId.ToString() }, { "SetJobExam1$btnAdd", "保存" } };
            foreach (string t in new[] { "Radio", "Check", "Opinions", "Answer" })
                foreach (string d in new[] { "Easy", "Commonly", "Hard" })
                    f["SetJobExam1$txt" + t + d] = "0";
            foreach (string t in new[] { "txtRadioButtons", "txtCheckBoxs", "txtOpinions", "txtAnswer" }) f["SetJobExam1$" + t] = "0";
            f["SetJobExam1$txtRadioButtons"] = radio;
            f["SetJobExam1$txtRadioEasy"] = radioEasy;
            f["SetJobExam1$txtAnswer"] = answer;
            f["SetJobExam1$txtAnswerHard"] = answerHard;
            return f;
        }

        [Fact]
        public void AJobExamIsSetUpWithHandPickedQuestionsListedEditedAndItsCourseSettingDeleted()
        {
            // The session needs the rights to see course types, courses and job exams.
            Site site = Site.SignedIn("CourseTypeSEE", "CourseSEE", "JobExamSEE");
            int courseId = ExamData.Course(site);
            // The two bank questions that the hand-pick step below adds one at a time.
            int radio = ExamData.Question(courseId, 1, 1), essay = ExamData.Question(courseId, 4, 3);
            string post = ExamData.NewName("岗位"), name = ExamData.NewName("招聘");

            string page = NewExamOnCourse(site, courseId, post, name);
            // With every count at 1, one join row for the course must be stored with RadioEasy and
            // AnswerHard at 1. The job id is found by the unique exam name.
            page = ExamData.Text(site.PostBack(Url, page, Counts(courseId, "1", "1", "1", "1")));
            Assert.Contains("新增成功", page);
            int jobId = Convert.ToInt32(SqlHelper.Scalar("SELECT JobID FROM JobInterviewSet WHERE JobName=@n", SqlHelper.P("@n", name)));
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM JobInterviewSetJoinTable WHERE JobID=@j AND CourseID=@c AND RadioEasy=1 AND AnswerHard=1",
                SqlHelper.P("@j", jobId), SqlHelper.P("@c", courseId)));

            // Opens the question picker and selects the course, so gvDataSource lists that
            // course's bank.
            page = ExamData.Click(site, Url, page, "SetJobExam1$btnGetQuestion");
            page = ExamData.Text(site.PostBack(Url, page, new Dictionary<string, string> { { "SetJobExam1$ddlCourse", courseId.ToString() } }, "SetJobExam1$ddlCourse"));
            foreach (int q in new[] { radio, essay })
            {
                // Each row is located by the question text read back from the database. Every
                // response becomes the next page, so the second row link comes from the updated
                // grid.
                string text = (string)SqlHelper.Scalar("SELECT Question FROM ExamQuestion WHERE ThemaID=@t", SqlHelper.P("@t", q));
                page = ExamData.Text(site.PostBack(Url, page, new Dictionary<string, string>(), ExamData.RowLink(page, "SetJobExam1\\$gvDataSource", text, "lbtnAdd")));
            }
            // btnEnd is clicked from the page before the save, not from the save's response; the
            // count below confirms that both questions are stored.
            Assert.Contains("添加成功", ExamData.Text(site.PostBack(Url, page, new Dictionary<string, string> { { "SetJobExam1$btnSaveQuestion", "保存试题" } })));
            Assert.Contains("保存成功", ExamData.Click(site, Url, page, "SetJobExam1$btnEnd"));
            Assert.Equal(2, SqlHelper.Count("SELECT COUNT(*) FROM JobInterviewQuestion WHERE JobID=@j AND ThemaID IN (@a, @b)",
                SqlHelper.P("@j", jobId), SqlHelper.P("@a", radio), SqlHelper.P("@b", essay)));

            string list = site.GetText("Exam/JobExamLFRM.aspx");
            // The list row is matched in column order: name, post, time 30, radio 1, check 0,
            // options 0, answer 1, then the published state.
            Assert.Matches(Regex.Escape(name) + "</td><td>" + Regex.Escape(post) + "</td><td>30</td><td>1</td><td>0</td><td>0</td><td>1</td><td>已发布", list);

            // Opening with ?id edits the saved exam, and its name is prefilled.
            page = site.GetText(Url + "?id=" + jobId);
            Assert.Contains("value=\"" + name + "\"", page);
            page = ExamData.Click(site, Url + "?id=" + jobId, page, "SetJobExam1$ibtnStepTwo");
            // ctl02 is the first data row under GridView's usual control naming. Ticking it and
            // deleting removes the course setting.
            page = ExamData.Text(site.PostBack(Url + "?id=" + jobId, page, new Dictionary<string, string> { { "SetJobExam1$gvExemOptionsSetting$ctl02$chkSel", "on" }, { "SetJobExam1$btnDel", "删除" } }));
            Assert.Contains("删除成功", page);
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM JobInterviewSetJoinTable WHERE JobID=@j", SqlHelper.P("@j", jobId)));
            // SqlHelper.Count runs the State query here, and 0 is expected once the course setting
            // is gone.
            Assert.Equal(0, SqlHelper.Count("SELECT State FROM JobInterviewSet WHERE JobID=@j", SqlHelper.P("@j", jobId)));
        }

        [Fact]
        public void NamesAndPostsAreUniqueCountsMustAddUpAndFitAndTheExamIsPublishedOnlyWithItsQuestions()
        {
            Site site = Site.SignedIn("CourseTypeSEE", "CourseSEE", "JobExamSEE");
            int courseId = ExamData.Course(site);
            // Two radio-like bank questions but only one radio slot, so the second pick is
            // refused.
            int first = ExamData.Question(courseId, 1, 1);
            ExamData.Question(courseId, 1, 1);
            string post = ExamData.NewName("岗位"), name = ExamData.NewName("招聘");
            string page = NewExamOnCourse(site, courseId, post, name);

            // Each fresh GET starts a new exam. Reusing the name with a new post is rejected, and
            // so is reusing the post with a new name.
            Assert.Contains("该考试名称已经存在", ExamData.Text(site.PostBack(Url, site.GetText(Url), Base(ExamData.NewName("岗位"), name, "1", "0"))));
            Assert.Contains("该岗位设置已经存在", ExamData.Text(site.PostBack(Url, site.GetText(Url), Base(post, ExamData.NewName("招聘"), "1", "0"))));

            // Radio 1 against a split of 0 fails the sum check. Radio 2 with easy 2 matches its
            // split but exceeds the remaining radio count, since step one set one radio question.
            Assert.Contains("单选题量总数不等各类型的和", ExamData.Text(site.PostBack(Url, page, Counts(courseId, "1", "0", "1", "1"))));
            Assert.Contains("单选题数超过单选剩余题数", ExamData.Text(site.PostBack(Url, page, Counts(courseId, "2", "2", "1", "1"))));
            int jobId = Convert.ToInt32(SqlHelper.Scalar("SELECT JobID FROM JobInterviewSet WHERE JobName=@n", SqlHelper.P("@n", name)));
            // Neither refused save stored a join row.
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM JobInterviewSetJoinTable WHERE JobID=@j", SqlHelper.P("@j", jobId)));

            page = ExamData.Click(site, Url, page, "SetJobExam1$btnGetQuestion");
            page = ExamData.Text(site.PostBack(Url, page, new Dictionary<string, string> { { "SetJobExam1$ddlCourse", courseId.ToString() } }, "SetJobExam1$ddlCourse"));
            // Both row links are taken by position from the same grid page: ctl02 is added, then
            // ctl03 is posted from the added response and refused because the radio quota is full.
            string added = ExamData.Text(site.PostBack(Url, page, new Dictionary<string, string>(), Regex.Match(page, "SetJobExam1\\$gvDataSource\\$ctl02\\$lbtnAdd").Value));
            Assert.Contains("单选题设置数量已满", ExamData.Text(site.PostBack(Url, added, new Dictionary<string, string>(), Regex.Match(page, "SetJobExam1\\$gvDataSource\\$ctl03\\$lbtnAdd").Value)));

            // No counts were ever saved, so finishing reports a mismatch between configured and
            // set radio counts, and State stays 0 (unpublished).
            Assert.Contains("配置的单选题数不等于设置的单选题数", ExamData.Click(site, Url, added, "SetJobExam1$btnEnd"));
            Assert.Equal(0, SqlHelper.Count("SELECT State FROM JobInterviewSet WHERE JobID=@j", SqlHelper.P("@j", jobId)));
        }
    }
}
