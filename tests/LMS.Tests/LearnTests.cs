/*
 * Checks course study through the learning pages and through the business and SCORM classes behind
 * them. Courses and course files are created through SqlHelper and CourseAdjunctBFL, the pages are
 * driven as a browser would drive them, and each result is read back from the page, from the
 * player frame's src, or from the learning-time, note and rating tables. The helpers Learn, Row,
 * Frame and Study locate a course file's row and follow it into the player. Notes and Contents
 * read the study-notes page. Node runs a page's script in node so the SCORM API can be checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using LMS.BFL;
using LMS.DAL;
using LMS.Model;
using SCORMLib;
using SCORMLib.Model;
using Xunit;

namespace LMS.Tests
{
    /// <summary>Studying a course: its files in the player frame, the learning-time heartbeat, notes, ratings and the courses-to-study box.</summary>
    public class LearnTests
    {
        /// <summary>
        /// Runs before any test in the class touches Site, so each request goes to the configured
        /// site.
        /// </summary>
        static LearnTests() { Site.UseSiteConfig(); }

        /// <summary>
        /// Goes five directories up from the test binaries to the web folder, so files written
        /// below it are the ones the site serves.
        /// </summary>
        private static readonly string Web = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../web"));

        private static int NewCourse(int minutes = 30)
        {
            // Inserts a course with State 1 and a random name, and returns its new ID. Minutes is
            // the study time that TheCoursesToStudyBox test measures against.
            return SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State, Minutes) VALUES (0, @n, 1, @m)",
                SqlHelper.P("@n", "学" + Guid.NewGuid().ToString("N").Substring(0, 8)), SqlHelper.P("@m", minutes));
        }

        private static int NewFile(int course, string type, string name, string path)
        {
            return CourseAdjunctBFL.Instance.AddCourseAdjunctReturnID(new CourseAdjunct { CourseID = course, FileType = type, FileName = name, FilePath = path });
        }

        /// <summary>
        /// type chooses the list the course was opened from, which the Return test maps to three
        /// destinations, and pid repeats the course ID.
        /// </summary>
        private static string Learn(int course, int type = 1) { return "Learn/LearnCourse.aspx?Id=" + course + "&type=" + type + "&pid=" + course; }

        /// <summary>
        /// Unlike the knowledge tests, this reads the body without checking the status code.
        /// </summary>
        private static string Text(HttpResponseMessage r) { return r.Content.ReadAsStringAsync().Result; }

        private static string Row(string html, string grid, string text)
        {
            // Finds the first table row whose HTML contains text. Singleline lets .*? span line
            // breaks, and First throws when no row contains the text.
            Match row = Regex.Matches(html, "<tr.*?</tr>", RegexOptions.Singleline).Cast<Match>().First(m => m.Value.Contains(text));
            // Returns the row's naming prefix, such as gvCourseAdjunct$ctl02, to which callers
            // append a button name.
            return Regex.Match(row.Value, grid + "\\$ctl\\d+").Value;
        }

        /// <summary>
        /// HTML-decodes the src of the LearnPanel frame, so that &amp;amp; in the attribute becomes
        /// &amp; and the result can be compared with a plain URL.
        /// </summary>
        private static string Frame(string html) { return WebUtility.HtmlDecode(Regex.Match(html, "<iframe id=\"LearnPanel\"[^>]*src=\"([^\"]*)\"").Groups[1].Value); }

        /// <summary>The page after clicking "学习" on the course file named text.</summary>
        private static string Study(Site site, string url, string page, string text)
        {
            return Text(site.PostBack(url, page, new Dictionary<string, string> { { Row(page, "gvCourseAdjunct", text) + "$btnRead", "学习" } }));
        }

        [Fact]
        public void EachFileOpensInThePlayerFrameByItsType()
        {
            int course = NewCourse();
            string file = Guid.NewGuid().ToString("N") + ".txt";
            // The text file is written where DocReader reads course files from, with a newline
            // between two lines.
            File.WriteAllText(Path.Combine(Web, "Upload/CourseAdjunct", file), "第一行\n第二行");
            int text = NewFile(course, "txt", "讲义", file), audio = NewFile(course, "mp3", "录音", "a.mp3"), pdf = NewFile(course, "pdf", "文档", "b.pdf");

            Site site = Site.SignedIn();
            string page = site.GetText(Learn(course));
            // Each Study call posts back from the same first page, so the clicks do not depend on
            // one another, and the file type decides which player the frame opens.
            Assert.Equal("MediaPlay.aspx?ID=" + audio, Frame(Study(site, Learn(course), page, "录音")));
            Assert.Contains("src=\"../Upload/CourseAdjunct/a.mp3\"", site.GetText("Learn/MediaPlay.aspx?ID=" + audio));
            Assert.Equal("ReadDocument.aspx?ID=" + pdf, Frame(Study(site, Learn(course), page, "文档")));
            Assert.Contains("data=\"../Upload/CourseAdjunct/b.pdf\"", site.GetText("Learn/ReadDocument.aspx?ID=" + pdf));

            Assert.Equal("DocReader.aspx?ID=" + text, Frame(Study(site, Learn(course), page, "讲义")));
            // DocReader nests a further panel whose src serves the text, which is fetched on the
            // next line.
            string reader = WebUtility.HtmlDecode(Regex.Match(site.GetText("Learn/DocReader.aspx?ID=" + text), "id=\"DocReaderPanel\"[^>]*src=\"([^\"]*)\"").Groups[1].Value);
            // Each line of the text file comes back followed by <br />.
            Assert.StartsWith("第一行<br />第二行<br />", site.GetText("Learn/" + reader));
        }

        [Fact]
        public void TheHeartbeatAddsTheIntervalToTheLearnersTimeForTheCourse()
        {
            int course = NewCourse();
            NewFile(course, "txt", "讲义", "x.txt");
            Site site = Site.SignedIn();
            // Type 3 is used, and the page after the click must call the learning-time script.
            string studied = Study(site, Learn(course, 3), site.GetText(Learn(course, 3)), "讲义");
            Assert.Contains("LearningTimeStatistics();", studied);
            // The hidden hideMessage field holds the query string that each heartbeat sends to
            // Default3.
            string query = WebUtility.HtmlDecode(Regex.Match(studied, "id=\"hideMessage\"[^>]*value=\"([^\"]*)\"").Groups[1].Value);

            // Two beats by the same learner add up: 5 + 5 gives a TotalTime of 10 in one row for
            // user 1 with module 3 and this course.
            site.GetText("Learn/Default3.aspx?" + Uri.EscapeUriString(query));
            site.GetText("Learn/Default3.aspx?" + Uri.EscapeUriString(query));
            // Another learner's beat carrying the same query (userid=1) counts for that learner.
            Site.SignedInAs("70003", "l", "学员").GetText("Learn/Default3.aspx?" + Uri.EscapeUriString(query));
            LearnTime time = LearnTimeBFL.Instance.GetLearnTimeList(" and CourseID=" + course + " and UserID='1'").Single();
            Assert.Equal("1|3|" + course + "|10", time.UserID + "|" + time.Module + "|" + time.ModuleID + "|" + time.TotalTime);
            Assert.Equal(5, LearnTimeBFL.Instance.GetLearnTimeList(" and CourseID=" + course + " and UserID='70003'").Single().TotalTime);
        }

        [Fact]
        public void AScormFileListsItsScosAndAScoOpensInThePlayerWithTheLearnersInstance()
        {
            int course = NewCourse();
            int zip = NewFile(course, "zip", "包", "pkg");
            // Registers two SCOs under the course and the zip file, with SortHeight setting their
            // order in the list.
            SCO_LMS.AddSCOData(course.ToString(), zip.ToString(), new List<SCOData>
            {
                new SCOData { ID = Guid.NewGuid().ToString(), Title = "第一节", SCOEntryPoint = "one.html", SortHeight = 1 },
                new SCOData { ID = Guid.NewGuid().ToString(), Title = "第二节", SCOEntryPoint = "two.html", SortHeight = 2 }
            });
            Site site = Site.SignedIn();
            string page = site.GetText(Learn(course));
            string row = Row(page, "gvCourseAdjunct", "包");
            // A SCORM file's button expands the file, and the frame opens learnSCORM with the
            // file's ID and its FilePath as the folder.
            string open = Text(site.PostBack(Learn(course), page, new Dictionary<string, string> { { row + "$btnRead", "展开" } }));
            Assert.Equal("learnSCORM.aspx?adjunctID=" + zip + "&folder=pkg", Frame(open));
            Assert.Equal(new[] { "第一节", "第二节" }, Regex.Matches(site.GetText(Frame(open).Replace("learnSCORM", "Learn/learnSCORM")), "lbtnStudy_\\d\"[^>]*>([^<]*)").Cast<Match>().Select(m => m.Groups[1].Value));

            // Item ctl01 of the SCO repeater is the second SCO, which opening creates an instance
            // row for user 1, looked up next.
            string sco = Frame(Text(site.PostBack(Learn(course), open, new Dictionary<string, string>(), row + "$rptSCO$ctl01$lbtnStudy")));
            string instance = SqlHelper.Scalar("SELECT i.ID FROM SCOInstance i JOIN SCOData d ON d.ID=i.SCOID WHERE d.AdjunctID=@a AND d.Title='第二节' AND i.UserID='1'", SqlHelper.P("@a", zip)).ToString();
            Assert.Equal("../scorm/default.aspx?url=scormfiles/pkg/two.html&username=张三&userid=1&SCOInstanceID=" + instance, sco);

            // the player's API, its script run as a browser would: what the SCO sets it reads back, and the learner is the URL's
            string api = Regex.Match(site.GetText(sco.Substring(3)), "<script type=\"text/javascript\">(.*?)</script>", RegexOptions.Singleline).Groups[1].Value;
            // The script sets lesson_status through the SCORM 1.2 API and completion_status
            // through the 2004 API, then prints the two values, an empty suspend_data, and the
            // learner ID and name reported by each API.
            Assert.Equal("completed|incomplete||1|张三|1|张三", Node("var window = {};" + api + "var a = window.API, b = window.API_1484_11;"
                + "a.LMSSetValue('cmi.core.lesson_status', 'completed'); b.SetValue('cmi.completion_status', 'incomplete');"
                + "console.log([a.LMSGetValue('cmi.core.lesson_status'), b.GetValue('cmi.completion_status'), a.LMSGetValue('cmi.suspend_data'),"
                + " a.LMSGetValue('cmi.core.student_id'), a.LMSGetValue('cmi.core.student_name'), b.GetValue('cmi.learner_id'), b.GetValue('cmi.learner_name')].join('|'));"));
        }

        /// <summary>What node prints for the script.</summary>
        private static string Node(string script)
        {
            // Requires node on the PATH. Standard input and output are redirected so the script
            // can be written in and the result read back.
            var start = new System.Diagnostics.ProcessStartInfo("node") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, StandardOutputEncoding = System.Text.Encoding.UTF8 };
            using (var node = System.Diagnostics.Process.Start(start))
            {
                // UTF8Encoding(false) writes no byte-order mark, so the Chinese text reaches node
                // as plain UTF-8.
                var input = new StreamWriter(node.StandardInput.BaseStream, new System.Text.UTF8Encoding(false));
                input.Write(script);
                // Closing input ends node's standard input, which is when node runs the script.
                input.Close();
                // Output is read to the end before WaitForExit, so a full output pipe cannot block
                // node while the test waits for it to exit.
                string output = node.StandardOutput.ReadToEnd().Trim();
                node.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void ReturnGoesBackToTheListTheCourseWasOpenedFrom()
        {
            int course = NewCourse();
            Site site = Site.SignedIn();
            // Maps each type value to the Location that btnReturn redirects to.
            var back = new Dictionary<int, string> { { 1, "/Course/LearnMyCourse.aspx" }, { 2, "/Career/EnterLicense.aspx?Id=" + course + "&Name=" }, { 3, "/Plan/PersonalActivity.aspx?Id=" + course } };
            foreach (var b in back)
            {
                HttpResponseMessage r = site.PostBack(Learn(course, b.Key), site.GetText(Learn(course, b.Key)), new Dictionary<string, string> { { "btnReturn", "返回" } });
                Assert.Equal(b.Value, r.Headers.Location.OriginalString);
            }
            // opened from the course preview (DIYCoursePreview adds show=1)
            string preview = Learn(course) + "&show=1";
            // show=1 takes precedence over type=1, so Return goes back to the preview page.
            Assert.Equal("/Course/DIYCoursePreview.aspx", site.PostBack(preview, site.GetText(preview), new Dictionary<string, string> { { "btnReturn", "返回" } }).Headers.Location.OriginalString);
        }

        [Fact]
        public void ThePreviewOpensFilesWithoutCountingTime()
        {
            int course = NewCourse();
            int audio = NewFile(course, "wmv", "视频", "v.wmv");
            Site site = Site.SignedIn();
            string url = "Learn/ExamineCourse.aspx?courseid=" + course;
            string page = site.GetText(url);
            string shown = Text(site.PostBack(url, page, new Dictionary<string, string>(), Row(page, "gvCourseAdjunct", "视频") + "$lbtnLearn"));
            Assert.Equal("MediaPlay.aspx?ID=" + audio, Frame(shown));
            // Opening a file from ExamineCourse shows the same player, but the page does not run
            // the learning-time script.
            Assert.DoesNotContain("LearningTimeStatistics();", shown);
        }

        /// <summary>The notes page with the course chosen.</summary>
        private static string Notes(Site site, int course)
        {
            string page = site.GetText("Learn/StudyNotesInfo.aspx");
            // Posts the course value with ddlCourse as the event target, as its change would, so
            // the list shows that course's notes.
            return Text(site.PostBack("Learn/StudyNotesInfo.aspx", page, new Dictionary<string, string> { { "ddlCourse", course.ToString() } }, "ddlCourse"));
        }

        private static string[] Contents(string page)
        {
            // Reads the text of each tbxContens_N span in page order.
            return Regex.Matches(page, "tbxContens_\\d\">([^<]*)").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        private static string AddNote(Site site, int course, string text)
        {
            // The query names user 1 whichever learner is signed in, and ANoteAddedFromTheCourse
            // relies on this.
            string url = "Learn/QuestionAdd.aspx?userid=1&courseid=" + course;
            return Text(site.PostBack(url, site.GetText(url), new Dictionary<string, string> { { "tbxMess", text }, { "btnOk", "保存" } }));
        }

        [Fact]
        public void ANoteAddedFromTheCourseIsListedUnderItsCourse()
        {
            int course = NewCourse();
            Site site = Site.SignedIn();
            Assert.Contains("添加成功", AddNote(site, course, "第一条笔记"));
            // Another learner's note, though the page's query names user 1, is that learner's.
            Assert.Contains("添加成功", AddNote(Site.SignedInAs("70003", "l", "学员"), course, "他人笔记"));
            // The list shows only the signed-in learner's note, not the other learner's.
            Assert.Equal(new[] { "第一条笔记" }, Contents(Notes(site, course)));
        }

        [Fact]
        public void NotesAreEditedMergedAndDeleted()
        {
            int course = NewCourse();
            Site site = Site.SignedIn();
            AddNote(site, course, "甲");
            AddNote(site, course, "乙");
            string url = "Learn/StudyNotesInfo.aspx";
            string list = Notes(site, course);
            // Item ctl01 holds 甲, the note added first, and its edit button loads that text into
            // the form.
            string edit = Text(site.PostBack(url, list, new Dictionary<string, string>(), "dlOne$ctl01$ibtnEdit"));
            Assert.Contains("甲</textarea>", edit);
            list = Text(site.PostBack(url, edit, new Dictionary<string, string> { { "tbxMess", "甲改" }, { "btnt", "保存" } }));
            // Compared after an ordinal sort, so the test does not depend on the order of the
            // list.
            Assert.Equal(new[] { "乙", "甲改" }, Contents(list).OrderBy(c => c, StringComparer.Ordinal));

            list = Text(site.PostBack(url, list, new Dictionary<string, string> { { "dlOne$ctl00$cblist", "on" }, { "dlOne$ctl01$cblist", "on" }, { "btnCoalition", "合并笔记" } }));
            // Merging the two ticked notes leaves one note whose content joins both texts with |.
            Assert.Equal(new[] { "乙", "甲改" }, Contents(list).Single().Split('|').OrderBy(c => c, StringComparer.Ordinal));
            // Deleting the single merged note leaves no LearnNote rows for the course.
            list = Text(site.PostBack(url, list, new Dictionary<string, string>(), "dlOne$ctl00$ibtnDelete"));
            Assert.Contains("删除成功", list);
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM LearnNote WHERE CourseID=@c", SqlHelper.P("@c", course)));
        }

        [Fact]
        public void TickedNotesBecomeOnePersonalKnowledgeEntry()
        {
            int course = NewCourse();
            Site site = Site.SignedIn();
            AddNote(site, course, "笔记甲");
            AddNote(site, course, "笔记乙");
            string cls = "类" + Guid.NewGuid().ToString("N").Substring(0, 8), title = "知识" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The personal category is inserted straight for user 1, so the conversion page has a
            // category to offer.
            int classId = SqlHelper.Insert("INSERT INTO KnowledgeClass_P (UserID, ClassName) VALUES ('1', @n)", SqlHelper.P("@n", cls));
            string url = "Learn/StudyNotesInfo.aspx", list = Notes(site, course);
            // Pressing the convert button with no note ticked is refused.
            Assert.Contains("至少选择一个笔记进行知识转换", Text(site.PostBack(url, list, new Dictionary<string, string> { { "btnConversion", "转为知识" } })));
            string to = site.PostBack(url, list, new Dictionary<string, string> { { "dlOne$ctl00$cblist", "on" }, { "dlOne$ctl01$cblist", "on" }, { "btnConversion", "转为知识" } }).Headers.Location.OriginalString;
            // With two notes ticked, the redirect carries both IDs joined by |, for example
            // ids=41|42.
            Assert.Matches("^/Learn/ConversionKnowledge.aspx\\?ids=\\d+\\|\\d+$", to);

            string page = site.GetText(to);
            Assert.Contains(">" + cls + "</option>", page);
            // The textarea comes pre-filled with the ticked notes, and its decoded text is posted
            // back unchanged.
            string content = WebUtility.HtmlDecode(Regex.Match(page, "id=\"txtContent\"[^>]*>\\s*(.*?)</textarea>", RegexOptions.Singleline).Groups[1].Value);
            // Saving without a title is refused.
            Assert.Contains("请输入标题", Text(site.PostBack(to, page, new Dictionary<string, string> { { "ddlClass", classId.ToString() }, { "txtContent", content }, { "btnSave", "保存" } })));
            string saved = Text(site.PostBack(to, page, new Dictionary<string, string> { { "txtTitle", title }, { "ddlClass", classId.ToString() }, { "txtContent", content }, { "btnSave", "保存" } }));
            // After a successful save, the page answers with a script that shows the success
            // message and returns to StudyNotesInfo.
            Assert.Contains("转换成功！');window.location.href='StudyNotesInfo.aspx'", saved);
            string stored = (string)SqlHelper.Scalar("SELECT Content FROM Knowledge_P WHERE Title=@t AND UserID='1' AND ClassID=@c", SqlHelper.P("@t", title), SqlHelper.P("@c", classId));
            Assert.Contains("笔记甲", stored);
            Assert.Contains("笔记乙", stored);
        }

        [Fact]
        public void AnEmptyNoteOrAMergeOfOneNoteIsRefused()
        {
            int course = NewCourse();
            Site site = Site.SignedIn();
            Assert.Contains("请填写笔记内容", AddNote(site, course, " "));
            AddNote(site, course, "丙");
            // Only one note is ticked, so the merge is refused and the single note is listed
            // unchanged.
            string merged = Text(site.PostBack("Learn/StudyNotesInfo.aspx", Notes(site, course), new Dictionary<string, string> { { "dlOne$ctl00$cblist", "on" }, { "btnCoalition", "合并笔记" } }));
            Assert.Contains("请选择两个以上的笔记进行合并", merged);
            Assert.Equal(new[] { "丙" }, Contents(merged));
        }

        [Fact]
        public void ASecondRatingOfTheCourseUpdatesTheFirst()
        {
            int course = NewCourse();
            Site site = Site.SignedIn();
            string page = site.GetText(Learn(course));
            // Both ratings are posted from the same first page, so the second one differs from the
            // first only in its degree.
            Assert.Contains("添加评价成功", Text(site.PostBack(Learn(course), page, new Dictionary<string, string> { { "SatisfactionDegree$rblfos", "5" }, { "SatisfactionDegree$btnOk", "评价" } })));
            Assert.Contains("修改评价成功", Text(site.PostBack(Learn(course), page, new Dictionary<string, string> { { "SatisfactionDegree$rblfos", "2" }, { "SatisfactionDegree$btnOk", "评价" } })));
            // Joining every matching row gives exactly "2" only when one row remains, which shows
            // the second rating replaced the first rather than adding a row.
            Assert.Equal("2", string.Join(",", SqlHelper.Query("SatisfactionDegree", "SELECT Degree FROM SatisfactionDegree WHERE UserID='1' AND ObjectType=1 AND ObjectID=@c",
                SqlHelper.P("@c", course)).Tables[0].Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString())));
        }

        /// <summary>No page of this part hosts the box (its hosts are the home and reminder pages), so this asks the business class as the box does.</summary>
        [Fact]
        public void TheCoursesToStudyBoxListsACourseUntilItsMinutesAreLearned()
        {
            int course = NewCourse(10);
            Site site = Site.SignedIn();
            string beat = "Learn/Default3.aspx?userid=1&Module=2&ModuleID=77&CourseID=" + course;
            // Lists this course's entries in the box as Type|ModuleID|TotalTime, or an empty
            // string once the course is no longer listed.
            Func<string> listed = () => string.Join(";", LicenseBFL.Instance.GetCourseLearnTime("1").Tables[0].Rows.Cast<System.Data.DataRow>()
                .Where(r => r["CourseID"].ToString() == course.ToString()).Select(r => r["Type"] + "|" + r["ModuleID"] + "|" + r["TotalTime"]));
            site.GetText(beat);
            // The course needs 10 minutes. After one beat its total is 5, so the course is listed
            // with module 2 and ModuleID 77.
            Assert.Equal("2|77|5", listed());
            site.GetText(beat);
            // The second beat brings the total to 10, which reaches the course's minutes, so the
            // course drops out of the box.
            Assert.Equal("", listed());
        }
    }
}
