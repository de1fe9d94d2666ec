/*
 * Exercises the course-file pages end to end: uploader endpoints, the attachment list and edit
 * page, SCORM packages and their player, and the server-file browser. Pages are driven through a
 * signed-in Site, while uploads go through a bare HttpClient. Results are checked three ways: in
 * the returned HTML, in the database through SqlHelper, CourseAdjunctBFL and SCO_LMS, and on disk
 * under the web folder. The tests also write files into that folder directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;
using LMS.BFL;
using LMS.DAL;
using SCORMLib;
using Xunit;

namespace LMS.Tests
{
    /// <summary>Course files: the uploader's endpoints, the attachment list, its edit page and the server-file browser.</summary>
    public class CourseAttachmentTests
    {
        static CourseAttachmentTests() { Site.UseSiteConfig(); }

        /// <summary>
        /// Five levels up from the test binaries to the web folder. The file checks read and write
        /// there, so they hold only when the site under test serves that folder.
        /// </summary>
        private static readonly string Web = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../web"));

        private static int NewCourse()
        {
            // Returns what SqlHelper.Insert gives, which the tests use as the CourseID. The prefix
            // plus eight Guid hex digits keeps the name unique.
            return SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State, IsCanApply) VALUES (0, @n, 1, 1)", SqlHelper.P("@n", "附" + Guid.NewGuid().ToString("N").Substring(0, 8)));
        }

        /// <summary>Posts one file as the uploader does: FileData and folder in a multipart form, no cookies.</summary>
        private static string Upload(string page, string folder, string fileName, byte[] content)
        {
            MultipartFormDataContent form = new MultipartFormDataContent();
            form.Add(new StringContent(folder), "folder");
            // With null content no FileData part is sent, which is how the zero-answer test posts
            // a form without a file.
            if (content != null) form.Add(new ByteArrayContent(content), "FileData", fileName);
            using (HttpClient http = new HttpClient())
                return http.PostAsync(Site.Url + page, form).Result.Content.ReadAsStringAsync().Result;
        }

        private static string Text(HttpResponseMessage r)
        {
            return r.Content.ReadAsStringAsync().Result;
        }

        /// <summary>The page that the answer opens in a new window.</summary>
        private static string Opened(HttpResponseMessage r)
        {
            // The opened path is relative to the Course folder, hence the prefix. When the answer
            // has no window.open, the result is just "Course/".
            return "Course/" + Regex.Match(Text(r), "window.open\\('([^']*)'").Groups[1].Value;
        }

        private static string RowPrefix(string html, string grid, string text)
        {
            // Gives the grid prefix of the first row holding the text; for example, a row
            // containing gvContentInfo$ctl04$lbtnName gives gvContentInfo$ctl04. Callers append
            // the control name. First throws when no row matches.
            Match row = Regex.Matches(html, "<tr.*?</tr>", RegexOptions.Singleline).Cast<Match>().First(m => m.Value.Contains(text));
            return Regex.Match(row.Value, grid + "\\$ctl\\d+").Value;
        }

        [Fact]
        public void AnUploadedFileIsListedWithItsTypeRenamedAndDeleted()
        {
            int course = NewCourse();
            Site site = Site.SignedIn("CourseSEE");
            // 上传课件 on the list's upload page opens the uploader for the course
            string choose = site.GetText("Course/SelectUpload.aspx?courseid=" + course);
            // The upload button answers with a showSingle call whose path starts with ../; the
            // capture drops that prefix, so the path is relative to the site root.
            string dialog = Regex.Match(site.PostBack("Course/SelectUpload.aspx?courseid=" + course, choose, new Dictionary<string, string> { { "btnOneAdjunct", "上传课件" } }).Content.ReadAsStringAsync().Result, "showSingle\\('\\.\\./([^']*)'").Groups[1].Value;
            Assert.StartsWith("Course/jqueryUpload.aspx?courseid=" + course + "&UploadID=", dialog);
            // The uploader page carries the course id in a value attribute.
            Assert.Contains("value=\"" + course + "\"", site.GetText(dialog));
            // The uploader endpoint answers "1" for a stored file, and "0" when no file came, as
            // TheUploaderGetsZeroWhenNoFileCame checks.
            Assert.Equal("1", Upload("js/JQueryUpload/UploadCourse.aspx?courseid=" + course, "/Upload/CourseAdjunct", "notes.pdf", Encoding.UTF8.GetBytes("%PDF-test")));
            // Single fails unless exactly one attachment row was made for the course.
            var adjunct = CourseAdjunctBFL.Instance.GetCourseAdjunctList(" and CourseID=" + course).Single();
            // FilePath is the stored name under Upload/CourseAdjunct, so the bytes sent are read
            // back from there.
            Assert.Equal("%PDF-test", File.ReadAllText(Path.Combine(Web, "Upload/CourseAdjunct", adjunct.FilePath)));

            string list = site.GetText("Course/CourseAdjunctLFRM.aspx?Id=" + course);
            // The list shows a type label and the original file name in adjacent cells.
            Assert.Contains("<td>PDF文档</td><td>notes.pdf</td>", list);

            string edit = site.GetText("Course/CourseAdjunctEFRM.aspx?pid=" + course + "&id=" + adjunct.ID);
            // The edit form is posted with the course still chosen and a new display name, which
            // the list then shows.
            site.PostBack("Course/CourseAdjunctEFRM.aspx?pid=" + course + "&id=" + adjunct.ID, edit,
                new Dictionary<string, string> { { "ddlCourseID", course.ToString() }, { "txtName", "第一章讲义" }, { "btnSave", "保存" } });
            list = site.GetText("Course/CourseAdjunctLFRM.aspx?Id=" + course);
            Assert.Contains("<td>第一章讲义</td>", list);

            string row = RowPrefix(list, "gvCourseAdjunct", "第一章讲义");
            // Deleting ticks the row's checkbox through its grid prefix and presses 删除 in the same
            // postback.
            string after = site.PostBack("Course/CourseAdjunctLFRM.aspx?Id=" + course, list,
                new Dictionary<string, string> { { row + "$chkSel", "on" }, { "btnDel", "删除" } }).Content.ReadAsStringAsync().Result;
            Assert.Contains("删除成功", after);
            Assert.DoesNotContain("第一章讲义", after);
            // Deletion also removes the stored file from disk.
            Assert.False(File.Exists(Path.Combine(Web, "Upload/CourseAdjunct", adjunct.FilePath)));
            // the course has no files left, so it is no longer in use
            Assert.Equal(0, Convert.ToInt32(SqlHelper.Scalar("SELECT State FROM Course WHERE CourseID=@c", SqlHelper.P("@c", course))));
        }

        [Fact]
        public void AScormZipAddedOnThePackagePageIsUnpackedItsScosRecordedInManifestOrderAndPlayed()
        {
            int course = NewCourse();
            Site site = Site.SignedIn("CourseSEE");
            string url = "Course/CourseAdjunctLFRM.aspx?Id=" + course;
            // The add-package button redirects, and the form page is fetched from the Location of
            // that answer.
            string form = site.GetText(site.PostBack(url, site.GetText(url), new Dictionary<string, string> { { "btnAddSCORM", "添加SCORM课件" } }).Headers.Location.OriginalString);
            Assert.Contains("href=\"../Course/CourseAdjunctLFRM.aspx?Id=" + course + "\"", form);
            string action = Regex.Match(form, "action=\"\\.\\./([^\"]+)\"").Groups[1].Value;
            // %24 is the URL-encoded $, so the folder name rides inside the courseid value rather
            // than in a separate query parameter.
            Assert.StartsWith("js/JQueryUpload/UploadSCORM.aspx?courseid=" + course + "%24FolderName=", action);
            // 14 is the length of "%24FolderName=", so folder is the rest of the action: the name
            // the package is unpacked under.
            string folder = action.Substring(action.IndexOf("%24FolderName=") + 14);
            MemoryStream zip = new MemoryStream();
            // IsStreamOwner false keeps the MemoryStream open after the zip stream is disposed, so
            // ToArray can still read the finished archive.
            using (ZipOutputStream z = new ZipOutputStream(zip) { IsStreamOwner = false })
            {
                Action<string, string> add = (name, text) => { z.PutNextEntry(new ZipEntry(name)); byte[] b = Encoding.UTF8.GetBytes(text); z.Write(b, 0, b.Length); };
                // The manifest lists two items in order. Each points by identifierref to a
                // resource whose href becomes the SCO's entry point.
                add("imsmanifest.xml", "<manifest xmlns=\"http://www.imsproject.org/xsd/imscp_rootv1p1p2\"><organizations default=\"O\"><organization identifier=\"O\">"
                    + "<item identifier=\"I1\" identifierref=\"R1\"><title>第一节</title></item><item identifier=\"I2\" identifierref=\"R2\"><title>第二节</title></item>"
                    + "</organization></organizations><resources><resource identifier=\"R1\" href=\"one.html\"/><resource identifier=\"R2\" href=\"two/index.html\"/></resources></manifest>");
                // Only two/index.html is packed. one.html is named in the manifest without a file,
                // yet both SCOs are expected below.
                add("two/index.html", "<p>二</p>");
            }
            // The upload posts the folder value held in the form, not the folder parsed from the
            // action.
            Assert.Equal("1", Upload(action, Regex.Match(form, "name=\"folder\" value=\"([^\"]+)\"").Groups[1].Value, "package.zip", zip.ToArray()));

            Assert.Equal("<p>二</p>", File.ReadAllText(Path.Combine(Web, "js/JQueryUpload/scormfiles", folder, "two/index.html")));
            var adjunct = CourseAdjunctBFL.Instance.GetCourseAdjunctList(" and CourseID=" + course).Single();
            Assert.Equal(folder, adjunct.FilePath);
            var scos = SCO_LMS.GetSCODataList(" and courseid=" + course + " and adjunctid=" + adjunct.ID);
            // SCOs are recorded in manifest order as item title with resource href.
            Assert.Equal(new[] { "第一节|one.html", "第二节|two/index.html" }, scos.Select(s => s.Title + "|" + s.SCOEntryPoint));

            string list = site.GetText(url);
            Assert.Contains("<td>SCORM课件</td><td>package.zip</td>", list);

            // a learner starts the second SCO: the player frames its unpacked page and offers the SCORM API
            string learn = "Learn/learnSCORM.aspx?adjunctID=" + adjunct.ID + "&folder=" + folder;
            // ctl01 is the study button of the item whose entry point is two/index.html, as the
            // redirect checked next confirms.
            string player = site.PostBack(learn, site.GetText(learn), new Dictionary<string, string>(), "dlSCO$ctl01$lbtnStudy").Headers.Location.OriginalString;
            Assert.StartsWith("/scorm/default.aspx?url=scormfiles/" + folder + "/two/index.html&SCOInstanceID=", player);
            string played = site.GetText(player);
            Assert.Contains("LMSInitialize", played);
            // The iframe src is relative to the scorm folder and serves the unpacked page's bytes.
            Assert.Equal("<p>二</p>", site.GetText("scorm/" + Regex.Match(played, "<iframe src=\"([^\"]+)\"").Groups[1].Value));
        }

        [Fact]
        public void TheUploaderGetsZeroWhenNoFileCame()
        {
            Assert.Equal("0", Upload("js/JQueryUpload/UploadCourse.aspx?courseid=1", "/Upload/CourseAdjunct", null, null));
        }

        [Fact]
        public void AFolderMadeOnTheServerTakesAnUploadedFileAndIsRenamed()
        {
            string url = "Course/SelectServerFile.aspx?courseid=" + NewCourse();
            // renamed ends in 改, so the later check for >name< cannot match the renamed folder's
            // cell.
            string name = "新" + Guid.NewGuid().ToString("N").Substring(0, 8), renamed = name + "改";
            Site site = Site.SignedIn("CourseSEE");
            string root = site.GetText(url);

            // 新建文件夹 in the root folder: an empty name and one already there are refused
            string edit = Opened(site.PostBack(url, root, new Dictionary<string, string> { { "btnAddFolder", "新建文件夹" } }));
            // For a new folder the opened editor gets path=1; a rename opens it with name=1.
            Assert.Equal("Course/EditFolder.aspx?path=1", edit);
            string page = site.GetText(edit);
            // A name of a single space is refused as empty.
            Assert.Contains("文件夹名称不能为空", Text(site.PostBack(edit, page, new Dictionary<string, string> { { "txtName", " " }, { "btnSave", "保存" } })));
            Assert.Contains("新建文件夹成功", Text(site.PostBack(edit, page, new Dictionary<string, string> { { "txtName", name }, { "btnSave", "保存" } })));
            // Posting the same name again from the same page is refused because the folder now
            // exists.
            Assert.Contains("该文件夹已存在", Text(site.PostBack(edit, page, new Dictionary<string, string> { { "txtName", name }, { "btnSave", "保存" } })));

            // 刷新 lists it; opened, 上传文件 puts a file in it
            root = Text(site.PostBack(url, root, new Dictionary<string, string> { { "btnRefresh", "刷新" } }));
            // The folder is opened through its name link, found by its row prefix in the refreshed
            // list.
            string folder = Text(site.PostBack(url, root, new Dictionary<string, string>(), RowPrefix(root, "gvContentInfo", name) + "$lbtnName"));
            string upload = Opened(site.PostBack(url, folder, new Dictionary<string, string> { { "btnUpload", "上传文件" } }));
            Assert.Equal("Course/uploadfile.aspx?path=1", upload);
            page = site.GetText(upload);
            // Pressing 上传 with no file part is answered with a message instead of an upload.
            Assert.Contains("请先选择要上传的文件", Text(site.PostBack(upload, page, new Dictionary<string, string> { { "btnUpload", "上传" } })));
            // The extra arguments attach notes.txt as the fileUpload part of the postback.
            Assert.Contains("上传成功", Text(site.PostBack(upload, page, new Dictionary<string, string> { { "btnUpload", "上传" } }, "fileUpload", "notes.txt", Encoding.UTF8.GetBytes("三"))));

            // 重命名 on the folder's row, one level up
            root = Text(site.PostBack(url, folder, new Dictionary<string, string> { { "btnReturn", "上一级" } }));
            // The folder's row is looked up again in the parent listing, since 上一级 returned a
            // fresh page.
            string rename = Opened(site.PostBack(url, root, new Dictionary<string, string>(), RowPrefix(root, "gvContentInfo", name) + "$lbtnReName"));
            Assert.Equal("Course/EditFolder.aspx?name=1", rename);
            page = site.GetText(rename);
            Assert.Contains("value=\"" + name + "\"", page);
            Assert.Contains("重命名成功", Text(site.PostBack(rename, page, new Dictionary<string, string> { { "txtName", renamed }, { "btnSave", "保存" } })));

            // the file is listed under the folder's new name
            root = Text(site.PostBack(url, root, new Dictionary<string, string> { { "btnRefresh", "刷新" } }));
            // After a refresh, the old name no longer appears as cell text.
            Assert.DoesNotContain(">" + name + "<", root);
            folder = Text(site.PostBack(url, root, new Dictionary<string, string>(), RowPrefix(root, "gvContentInfo", renamed) + "$lbtnName"));
            Assert.Contains("../serverfiles/course/" + renamed + "</span>", folder);
            Assert.Contains(">notes.txt<", folder);
            // The file uploaded before the rename is on disk inside the renamed folder.
            Assert.Equal("三", File.ReadAllText(Path.Combine(Web, "serverfiles/course", renamed, "notes.txt")));
        }

        [Fact]
        public void AServerFileBecomesACourseFileOnlyForACourseTypeAndSelectedFilesDownloadAsAZip()
        {
            int course = NewCourse();
            // A full 32-hex-digit Guid as the folder name keeps the folder unique under
            // serverfiles/course.
            string name = Guid.NewGuid().ToString("N");
            string dir = Path.Combine(Web, "serverfiles/course", name);
            // The folder and its two files are written to disk directly, so the browser lists what
            // is already there.
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "intro.txt"), "一");
            File.WriteAllText(Path.Combine(dir, "table.doc"), "二");
            string url = "Course/SelectServerFile.aspx?courseid=" + course;

            Site site = Site.SignedIn("CourseSEE");
            string root = site.GetText(url);
            string folder = site.PostBack(url, root, new Dictionary<string, string>(), RowPrefix(root, "gvContentInfo", name) + "$lbtnName").Content.ReadAsStringAsync().Result;
            Assert.Contains("../serverfiles/course/" + name + "</span>", folder);

            // Linking a server file to the course copies it into Upload/CourseAdjunct and records
            // it as an attachment.
            string linked = site.PostBack(url, folder, new Dictionary<string, string>(), RowPrefix(folder, "gvContentInfo", "intro.txt") + "$lbtnLinktocourse").Content.ReadAsStringAsync().Result;
            Assert.Contains("设置成功", linked);
            var adjunct = CourseAdjunctBFL.Instance.GetCourseAdjunctList(" and CourseID=" + course).Single();
            // FileName is stored without the extension, and FileType holds the extension.
            Assert.Equal("intro|txt", adjunct.FileName + "|" + adjunct.FileType);
            Assert.Equal("一", File.ReadAllText(Path.Combine(Web, "Upload/CourseAdjunct", adjunct.FilePath)));

            string refused = site.PostBack(url, folder, new Dictionary<string, string>(), RowPrefix(folder, "gvContentInfo", "table.doc") + "$lbtnLinktocourse").Content.ReadAsStringAsync().Result;
            // A doc file is refused with a message naming its extension, and no second attachment
            // is recorded.
            Assert.Contains("课件不支持文件类型为doc", refused);
            Assert.Single(CourseAdjunctBFL.Instance.GetCourseAdjunctList(" and CourseID=" + course));

            // Ticking both rows' checkboxes and pressing 下载 answers with a zip of the chosen
            // files, each entry under its own name.
            HttpResponseMessage download = site.PostBack(url, folder, new Dictionary<string, string>
            {
                { RowPrefix(folder, "gvContentInfo", "intro.txt") + "$chkSel", "on" }, { RowPrefix(folder, "gvContentInfo", "table.doc") + "$chkSel", "on" }, { "btnDownLoad", "下载" }
            });
            using (ZipFile zip = new ZipFile(new MemoryStream(download.Content.ReadAsByteArrayAsync().Result)))
            {
                Assert.Equal("一", new StreamReader(zip.GetInputStream(zip.GetEntry("intro.txt"))).ReadToEnd());
                Assert.Equal("二", new StreamReader(zip.GetInputStream(zip.GetEntry("table.doc"))).ReadToEnd());
            }
        }
    }
}
