/*
 * Exercises the exam question bank and each course's exam setting through their pages, checking
 * page messages and table rows. Each test inserts a new course directly, then adds questions with
 * AddQuestion, which reproduces the drop-down postbacks the form needs before saving. SaveSetting
 * walks the setting wizard with image-button postbacks. Post fills default drop-down values so
 * every postback carries a full form, and Merge overlays one field set on another. SaveSetting is
 * internal, so other test classes in the assembly can call it.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.RegularExpressions;
using LMS.DAL;
using Xunit;

namespace LMS.Tests
{
    /// <summary>The question bank (ExamQuestionLFRM, ExamQuestionAddEFRM) and a course's exam setting (ExemOptionsSettingLFRM, AddExamSet, QuestionNumCheck).</summary>
    public class QuestionBankTests
    {
        /// <summary>
        /// Runs once before any test in the class so Site is configured first.
        /// </summary>
        static QuestionBankTests() { Site.UseSiteConfig(); }

        private static int NewCourse()
        {
            // The value returned by Insert is used as the new course id; the random name lets
            // tests find the course again through the list search.
            return SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State, IsCanApply) VALUES (0, @n, 1, 1)", SqlHelper.P("@n", "题" + Guid.NewGuid().ToString("N").Substring(0, 8)));
        }

        private static string Text(HttpResponseMessage r)
        {
            Site.Assert200(r, "Exam");
            return r.Content.ReadAsStringAsync().Result;
        }

        private static string AddUrl(int courseId)
        {
            return "Exam/ExamQuestionAddEFRM.aspx?page=1&CourseId=" + courseId;
        }

        /// <summary>Posts the question page with the given fields (and, when type is not single choice, first switches the type as the drop-down does).</summary>
        private static string Post(Site site, string url, string page, string type, Dictionary<string, string> fields, string target = "")
        {
            // Defaults are set first and the given fields are copied over them, so a field such as
            // ddlDifficulty in fields replaces the default "1".
            Dictionary<string, string> f = new Dictionary<string, string> { { "ddlExerciseType", type }, { "ddlDifficulty", "1" }, { "ddlState", "1" }, { "ddlOptionType", "1" } };
            foreach (KeyValuePair<string, string> x in fields) f[x.Key] = x.Value;
            return Text(site.PostBack(url, page, f, target));
        }

        /// <summary>Adds a question of the type; returns the page's answer.</summary>
        private static string AddQuestion(Site site, int courseId, string type, Dictionary<string, string> fields)
        {
            string url = AddUrl(courseId);
            string page = site.GetText(url);
            // Any type other than single choice first posts the drop-down change, so the page
            // renders that type's inputs before they are filled.
            if (type != "1") page = Post(site, url, page, type, new Dictionary<string, string>(), "ddlExerciseType");
            // A ddlOption value is posted on its own first, so the answer inputs that depend on it
            // are on the page for the save.
            if (fields.ContainsKey("ddlOption")) page = Post(site, url, page, type, new Dictionary<string, string> { { "ddlOption", fields["ddlOption"] } }, "ddlOption");
            // Writes btnSave into the caller's dictionary, so a dictionary passed in is changed by
            // the call.
            fields["btnSave"] = "保存";
            return Post(site, url, page, type, fields);
        }

        private static Dictionary<string, string> Single(string question, string difficulty, string answer)
        {
            // Builds a single-choice question with four options; answer is the value of the chosen
            // radio button, such as "rbtnC".
            return new Dictionary<string, string> { { "txtQuestion", question }, { "ddlDifficulty", difficulty }, { "txtAnswer1", "甲" }, { "txtAnswer2", "乙" }, { "txtAnswer3", "丙" }, { "txtAnswer4", "丁" }, { "Answer", answer } };
        }

        private static Dictionary<string, string> Image(string button)
        {
            // A click on an image button is posted as its name with .x and .y coordinates; only
            // their presence is needed, so 3 and 3 serve.
            return new Dictionary<string, string> { { button + ".x", "3" }, { button + ".y", "3" } };
        }

        /// <summary>Goes through the setting wizard for the course: basics (the exam open the given days after the application, the paper drawn or fixed), counts (key to value), marks when given, then saves; returns the answer.</summary>
        internal static string SaveSetting(Site site, string url, Dictionary<string, string> counts, Dictionary<string, string> marks, string days = "7", string getType = "1")
        {
            string page = site.GetText(url);
            // ddlSetMarkType is "2" when marks are given and "1" otherwise, and it decides which
            // wizard path follows.
            Dictionary<string, string> basics = new Dictionary<string, string> { { "ddlType", "1" }, { "txtReExam", "2" }, { "txtPassMark", "60" }, { "txtTime", "30" }, { "txtDate", days },
                { "ddlSetMarkType", marks == null ? "1" : "2" }, { "ddlGetType", getType }, { "ShowAnswer", "rbtnNo" }, { "Exercise", "rbtnN" } };
            // Posts the mark-type change first, then posts the same basics again with the step-two
            // button.
            page = Text(site.PostBack(url, page, basics, "ddlSetMarkType"));
            foreach (KeyValuePair<string, string> x in Image("ibtnStepTwo")) basics[x.Key] = x.Value;
            page = Text(site.PostBack(url, page, basics));
            if (marks != null)
            {
                // With marks, counts go on step three and marks on step four; without marks,
                // counts go straight to step four. btnAdd then saves either way.
                page = Text(site.PostBack(url, page, Merge(counts, Image("ibrnStepThree"))));
                page = Text(site.PostBack(url, page, Merge(marks, Image("ibtnStepFour2"))));
            }
            else
            {
                page = Text(site.PostBack(url, page, Merge(counts, Image("ibtnStepFour"))));
            }
            return Text(site.PostBack(url, page, Image("btnAdd")));
        }

        private static Dictionary<string, string> Merge(Dictionary<string, string> a, Dictionary<string, string> b)
        {
            // Copies a so neither input is changed; on a shared key the value from b wins.
            Dictionary<string, string> m = new Dictionary<string, string>(a);
            foreach (KeyValuePair<string, string> x in b) m[x.Key] = x.Value;
            return m;
        }

        /// <summary>
        /// Passing null as marks sends SaveSetting down the path without mark entry.
        /// </summary>
        private static readonly Dictionary<string, string> NoMarks = null;

        [Fact]
        public void QuestionsOfEachTypeAreAddedListedEditedAndDeleted()
        {
            Site site = Site.SignedIn();
            int course = NewCourse();
            Assert.Contains("新增成功", AddQuestion(site, course, "1", Single("单选", "1", "rbtnC")));
            Assert.Contains("新增成功", AddQuestion(site, course, "2", new Dictionary<string, string> { { "txtQuestion", "多选" }, { "txtAnswer1", "a" }, { "txtAnswer2", "b" }, { "txtAnswer3", "c" }, { "txtAnswer4", "d" }, { "chkA", "on" }, { "chkC", "on" } }));
            Assert.Contains("新增成功", AddQuestion(site, course, "3", new Dictionary<string, string> { { "txtQuestion", "判断" }, { "RightWrong", "rbtnWrong" } }));
            Assert.Contains("新增成功", AddQuestion(site, course, "4", new Dictionary<string, string> { { "txtQuestion", "问答" }, { "ddlDifficulty", "3" }, { "txtText", "参考答案" } }));
            Assert.Contains("新增成功", AddQuestion(site, course, "5", new Dictionary<string, string> { { "txtQuestion", "填（）和（）" }, { "ddlOption", "2" }, { "txtAnswer1", "一" }, { "txtAnswer2", "二" } }));

            string list = site.GetText("Exam/ExamQuestionLFRM.aspx?id=" + course + "&condition=");
            // Columns read question, type, difficulty, state and answer. A multiple-choice answer
            // shows as "AC", a fill-in shows its blanks comma-joined, and an essay shows the
            // no-answer text.
            Assert.Contains("<td>单选</td><td>单选题</td><td>容易</td><td>可用</td><td>C</td>", list);
            Assert.Contains("<td>多选</td><td>多选题</td><td>容易</td><td>可用</td><td>AC</td>", list);
            Assert.Contains("<td>判断</td><td>判断题</td><td>容易</td><td>可用</td><td>错</td>", list);
            Assert.Contains("<td>问答</td><td>问答题</td><td>困难</td><td>可用</td><td>无</td>", list);
            Assert.Contains("<td>填（）和（）</td><td>填空题</td><td>容易</td><td>可用</td><td>一,二</td>", list);

            string edit = Regex.Match(list, "<td>单选</td>.*?href=\"(ExamQuestionAddEFRM[^\"]*)\"", RegexOptions.Singleline).Groups[1].Value;
            string page = site.GetText("Exam/" + edit);
            Assert.Contains("value=\"丙\"", page);
            // Merge adds the drop-down values that Single lacks, so the edit posts a full form
            // with difficulty 2, answer D and a changed fourth option.
            HttpResponseMessage saved = site.PostBack("Exam/" + edit, page, Merge(Single("单选改", "2", "rbtnD"), new Dictionary<string, string> { { "ddlExerciseType", "1" }, { "ddlState", "1" }, { "ddlOptionType", "1" }, { "txtAnswer4", "丁改" }, { "btnSave", "保存" } }));
            // A saved edit redirects to page 1 of the course's list.
            Assert.Equal("/Exam/ExamQuestionLFRM.aspx?page=1&id=" + course, saved.Headers.Location.OriginalString);
            list = site.GetText("Exam/ExamQuestionLFRM.aspx?page=1&id=" + course);
            Assert.Contains("<td>单选改</td><td>单选题</td><td>普通</td><td>可用</td><td>D</td>", list);
            Assert.Contains("value=\"丁改\"", site.GetText("Exam/" + edit));

            // ctl02 is the first data row of the grid; the assertion below shows it held the
            // fill-in question.
            string del = Regex.Match(list, "__doPostBack\\(&#39;(gvExamQuestion\\$ctl02\\$lbtnDel)&#39;").Groups[1].Value;
            list = Text(site.PostBack("Exam/ExamQuestionLFRM.aspx?page=1&id=" + course, list, new Dictionary<string, string>(), del));
            Assert.Contains("删除成功", list);
            Assert.DoesNotContain("<td>填（）和（）</td>", list);
            // Four of the five questions remain.
            Assert.Equal(4, SqlHelper.Count("SELECT COUNT(*) FROM ExamQuestion WHERE CourseID=@c", SqlHelper.P("@c", course)));
        }

        [Fact]
        public void ACourseExamSettingIsSavedWithCountsMarksAndLimitsAndListed()
        {
            Site site = Site.SignedIn("ExemOptionsSettingSEE");
            int course = NewCourse();
            AddQuestion(site, course, "1", Single("易", "1", "rbtnA"));
            AddQuestion(site, course, "1", Single("中", "2", "rbtnB"));

            // Asks for two single-choice questions, one easy and one common, at 50 marks each,
            // which totals 100.
            string answer = SaveSetting(site, "Exam/AddExamSet.aspx?courseid=" + course,
                new Dictionary<string, string> { { "txtRadioEasy", "1" }, { "txtRadioCommonly", "1" }, { "txtRadioButtons", "2" } },
                new Dictionary<string, string> { { "txtRadio", "50" } });
            Assert.Contains("新增成功", answer);
            // The setting row must carry the wizard's basics and counts; its ExamID links it to
            // the mark table.
            int exam = SqlHelper.Count("SELECT ExamID FROM ExemOptionsSetting WHERE CourseID=@c AND PassMark=60 AND ExamTime='30' AND ReExam=2 AND IsCanRetry=1 AND RadioButtons=2 AND RadioEasy=1 AND RadioCommonly=1 AND SetMarkType=2", SqlHelper.P("@c", course));
            Assert.NotEqual(0, exam);
            Assert.Equal(50, SqlHelper.Count("SELECT Radio FROM ExamQuestionMark WHERE ExamID=@e AND Type=1", SqlHelper.P("@e", exam)));
            // Reopening the setting with its id shows the saved pass mark.
            Assert.Contains("value=\"60\" name=\"txtPassMark\"", site.GetText("Exam/AddExamSet.aspx?courseid=" + course + "&id=" + exam));

            string name = Convert.ToString(SqlHelper.Scalar("SELECT Name FROM Course WHERE CourseID=@c", SqlHelper.P("@c", course)));
            string list = site.GetText("Exam/ExemOptionsSettingLFRM.aspx");
            list = Text(site.PostBack("Exam/ExemOptionsSettingLFRM.aspx", list, new Dictionary<string, string> { { "ddlSubject", "0" }, { "txtCourseName", name }, { "btnSearch", "查询" } }));
            Assert.Contains(name + "</td><td>允许</td><td>2</td><td>不许</td><td>不许</td><td>60</td>", list);
            Assert.Contains("共 <font color=red>1</font>", list);
        }

        [Fact]
        public void AFixedPaperIsChosenForACourseExamWithTheSettingsCountsAndIsTheExamsPaper()
        {
            Site site = Site.SignedIn("ExemOptionsSettingSEE");
            int course = NewCourse();
            AddQuestion(site, course, "1", Single("第一题", "1", "rbtnA"));
            AddQuestion(site, course, "1", Single("第二题", "1", "rbtnB"));
            // Days "0" and getType "2" make a fixed paper with one easy single-choice question.
            Assert.Contains("新增成功", SaveSetting(site, "Exam/AddExamSet.aspx?courseid=" + course, new Dictionary<string, string> { { "txtRadioEasy", "1" }, { "txtRadioButtons", "1" } }, NoMarks, "0", "2"));
            int exam = SqlHelper.Count("SELECT ExamID FROM ExemOptionsSetting WHERE CourseID=@c", SqlHelper.P("@c", course));

            string name = Convert.ToString(SqlHelper.Scalar("SELECT Name FROM Course WHERE CourseID=@c", SqlHelper.P("@c", course)));
            Dictionary<string, string> search = new Dictionary<string, string> { { "ddlSubject", "0" }, { "txtCourseName", name } };
            string list = Text(site.PostBack("Exam/ExemOptionsSettingLFRM.aspx", site.GetText("Exam/ExemOptionsSettingLFRM.aspx"), new Dictionary<string, string>(search) { { "btnSearch", "查询" } }));
            // The lbtnGet link on the first grid row redirects to the question picker for this
            // exam, keeping the list's page number.
            string url = site.PostBack("Exam/ExemOptionsSettingLFRM.aspx", list, search, "gvExemOptionsSetting$ctl02$lbtnGet").Headers.Location.OriginalString;
            Assert.StartsWith("/Exam/SameQuestionLFRM.aspx?id=" + exam + "&page=", url);

            string page = site.GetText(url);
            Assert.Contains("单选题1题", page);
            // Ticking two questions when the setting asks for one is refused with a message
            // quoting both counts.
            Assert.Contains("所选单选题数（2）与考试设置的单选题数（1）不相等", Text(site.PostBack(url, page,
                new Dictionary<string, string> { { "gvQuestion$ctl02$chkSel", "on" }, { "gvQuestion$ctl03$chkSel", "on" }, { "btnSave", "保存" } })));
            Assert.Contains("保存成功", Text(site.PostBack(url, page, new Dictionary<string, string> { { "gvQuestion$ctl03$chkSel", "on" }, { "btnSave", "保存" } })));
            Assert.Contains("name=\"gvQuestion$ctl03$chkSel\" checked=\"checked\"", site.GetText(url));
            // Return goes back to the list; Substring after "&page=" (6 characters) carries the
            // picker's page number back.
            Assert.Equal("/Exam/ExemOptionsSettingLFRM.aspx?page=" + url.Substring(url.IndexOf("&page=") + 6),
                site.PostBack(url, page, new Dictionary<string, string> { { "btnReturn", "返回" } }).Headers.Location.OriginalString);

            // The learner, whose application for the course was approved, is given the chosen question.
            SqlHelper.Execute("INSERT INTO ApplyCourse (ApplierID, ApplyCourseID, ApplyTime, AuditID, AuditTime) VALUES (@u, @c, NOW(), 1, NOW())", SqlHelper.P("@u", Site.AdminId), SqlHelper.P("@c", course));
            string examUrl = "Exam/OnLineExam.aspx?ExamID=" + exam + "&CourseID=" + course;
            // The exam page is opened with this Referer set on the session.
            site.Referer = "Exam/AddExamLFRM.aspx";
            page = Text(site.PostBack(examUrl, site.GetText(examUrl), new Dictionary<string, string> { { "btnStart", "开始考试" } }));
            Assert.Contains("第二题", page);
            Assert.DoesNotContain("第一题", page);
        }

        [Fact]
        public void SettingsAskingMoreQuestionsThanTheBankHoldsAreRefused()
        {
            Site site = Site.SignedIn("ExemOptionsSettingSEE");
            int course = NewCourse();
            AddQuestion(site, course, "1", Single("易", "1", "rbtnA"));

            // The check returns "-1" for 2 easy single-choice questions when the bank holds one,
            // and "1" for a request of 1 with difficulty -1.
            Assert.Equal("-1", site.GetText("Exam/QuestionNumCheck.aspx?Num=2&CourseID=" + course + "&Type=1&Difficult=1"));
            Assert.Equal("1", site.GetText("Exam/QuestionNumCheck.aspx?Num=1&CourseID=" + course + "&Type=1&Difficult=-1"));
            // Asking for two easy single-choice questions is refused, and no setting row is
            // written.
            string answer = SaveSetting(site, "Exam/AddExamSet.aspx?courseid=" + course, new Dictionary<string, string> { { "txtRadioEasy", "2" }, { "txtRadioButtons", "2" } }, NoMarks);
            Assert.Contains("单选题量总数不等各类型的和", answer);
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM ExemOptionsSetting WHERE CourseID=@c", SqlHelper.P("@c", course)));

            // A setting the bank held when saved is not enabled once its question is stopped.
            Assert.Contains("新增成功", SaveSetting(site, "Exam/AddExamSet.aspx?courseid=" + course, new Dictionary<string, string> { { "txtRadioEasy", "1" }, { "txtRadioButtons", "1" } }, NoMarks));
            // Stopping every question of the course (State=0) makes a later change of state fail
            // on too few bank questions, so IsMustExam stays 0.
            SqlHelper.Execute("UPDATE ExamQuestion SET State=0 WHERE CourseID=@c", SqlHelper.P("@c", course));
            string name = Convert.ToString(SqlHelper.Scalar("SELECT Name FROM Course WHERE CourseID=@c", SqlHelper.P("@c", course)));
            string list = Text(site.PostBack("Exam/ExemOptionsSettingLFRM.aspx", site.GetText("Exam/ExemOptionsSettingLFRM.aspx"), new Dictionary<string, string> { { "ddlSubject", "0" }, { "txtCourseName", name }, { "btnSearch", "查询" } }));
            list = Text(site.PostBack("Exam/ExemOptionsSettingLFRM.aspx", list, new Dictionary<string, string> { { "ddlSubject", "0" }, { "txtCourseName", name } }, "gvExemOptionsSetting$ctl02$lbtnChangeState"));
            Assert.Contains("题库中该科目题目数量不足", list);
            Assert.Equal(0, Convert.ToInt32(SqlHelper.Scalar("SELECT IsMustExam FROM Course WHERE CourseID=@c", SqlHelper.P("@c", course))));
        }

        [Fact]
        public void SettingsWithWrongSumsOrMarksAndASecondSettingForACourseAreRefused()
        {
            Site site = Site.SignedIn("ExemOptionsSettingSEE");
            int course = NewCourse();
            AddQuestion(site, course, "1", Single("易", "1", "rbtnA"));
            string url = "Exam/AddExamSet.aspx?courseid=" + course;

            // An easy count of 1 with a total of 0 is refused because the sum does not match the
            // total.
            Assert.Contains("单选题量总数不等各类型的和设置有误", SaveSetting(site, url, new Dictionary<string, string> { { "txtRadioEasy", "1" }, { "txtRadioButtons", "0" } }, NoMarks));
            // Empty counts give a zero total, which is refused.
            Assert.Contains("题目总数不能为0", SaveSetting(site, url, new Dictionary<string, string>(), NoMarks));
            // 90 marks for the single question fall short of 100, so this setting is refused.
            Assert.Contains("总分数不等100", SaveSetting(site, url, new Dictionary<string, string> { { "txtRadioEasy", "1" }, { "txtRadioButtons", "1" } }, new Dictionary<string, string> { { "txtRadio", "90" } }));
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM ExemOptionsSetting WHERE CourseID=@c", SqlHelper.P("@c", course)));

            Dictionary<string, string> one = new Dictionary<string, string> { { "txtRadioEasy", "1" }, { "txtRadioButtons", "1" } };
            Assert.Contains("新增成功", SaveSetting(site, url, one, NoMarks));
            // A second setting for the same course is refused, leaving exactly one row.
            Assert.Contains("该科设置已经存在", SaveSetting(site, url, one, NoMarks));
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM ExemOptionsSetting WHERE CourseID=@c", SqlHelper.P("@c", course)));
        }

        [Fact]
        public void QuestionsWithoutAnAnswerDifficultyOrEveryBlankAreRefused()
        {
            Site site = Site.SignedIn();
            int course = NewCourse();
            Dictionary<string, string> noAnswer = Single("无答案", "1", "");
            // Removing the radio value leaves no answer selected, which is refused.
            noAnswer.Remove("Answer");
            Assert.Contains("单选题至少需要一个答案", AddQuestion(site, course, "1", noAnswer));
            // Difficulty "0" is refused as not chosen.
            Assert.Contains("请选择试题的难度", AddQuestion(site, course, "1", Single("无难度", "0", "rbtnA")));
            // Filling only the first of two blanks is refused, so none of the three attempts
            // stores a question.
            Assert.Contains("填空题的答案不能为空", AddQuestion(site, course, "5", new Dictionary<string, string> { { "txtQuestion", "填（）和（）" }, { "ddlOption", "2" }, { "txtAnswer1", "一" } }));
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM ExamQuestion WHERE CourseID=@c", SqlHelper.P("@c", course)));
        }
    }
}
