/*
 * Exercises the Course pages by posting forms over HTTP: course types, the course wizard and list,
 * unit assignment, preview and the learner's course lists. Results are checked in both the
 * returned HTML and the Course, CourseType, CourseAdjunct, QueryCondition, CourseToOrg and
 * ApplyCourse tables through SqlHelper. Rows that the tested flow does not create, such as
 * attachments, sub-types and approved applications, are inserted with SQL. Names carry a random
 * suffix, so searches and uniqueness checks meet only the test's own rows. Helpers wrap the common
 * posts, and each post reuses the page returned by the previous request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text.RegularExpressions;
using LMS.DAL;
using SMART_Authority.Model;
using Xunit;

namespace LMS.Tests
{
    public class CourseTests
    {
        /// <summary>
        /// The same one-time Site.UseSiteConfig call as in AuthorityTests, run before the first
        /// test of this class.
        /// </summary>
        static CourseTests()
        {
            Site.UseSiteConfig();
        }

        /// <summary>
        /// Prefix plus the first eight hex digits of a new GUID, e.g. "类别3f2a9c1e", so names are
        /// unlikely to repeat across runs or trip the name-uniqueness checks.
        /// </summary>
        private static string NewName(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// Fails unless the status is 200 (labelled "Course") and returns the body, so that the
        /// next post can reuse the HTML.
        /// </summary>
        private static string Text(System.Net.Http.HttpResponseMessage r)
        {
            Site.Assert200(r, "Course");
            return r.Content.ReadAsStringAsync().Result;
        }

        /// <summary>Adds a course type through its edit page; returns its id.</summary>
        private static int AddType(Site site, string name)
        {
            // id=0 opens the page for a new type. The success page does not give the id, so it is
            // read from CourseType by name among rows with Deleted=0, and the tagged name keeps
            // that to this type.
            string page = site.GetText("Course/CourseTypeEFRM.aspx?id=0");
            Assert.Contains("添加类型成功", Text(site.PostBack("Course/CourseTypeEFRM.aspx?id=0", page, new Dictionary<string, string> { { "txtCourseTypeName", name }, { "btnOK", "保存" } })));
            return Convert.ToInt32(SqlHelper.Scalar("SELECT TypeID FROM CourseType WHERE Name=@n AND Deleted=0", SqlHelper.P("@n", name)));
        }

        /// <summary>
        /// The whole edit form with the save button; only name, type, minutes and state vary. Fixed
        /// values reappear in later checks: the description "描述" + name on CourseInfo, and the 2 of
        /// txtCredit on MyCourse.
        /// </summary>
        private static Dictionary<string, string> CourseFields(string name, int typeId, string minutes, string state)
        {
            return new Dictionary<string, string>
            {
                { "txtName", name }, { "ddlTypeID", typeId.ToString() }, { "txtMinutes", minutes }, { "txtCost", "12.5" }, { "txtPoint", "3" },
                { "txtCredit", "2" }, { "rbtIsCanApply", "1" }, { "rbtIsMustExam", "0" }, { "rbtState", state }, { "txtDescrip", "描述" + name }, { "btnSave", "保存" }
            };
        }

        /// <summary>Adds a course through the wizard's first step; returns the id it hands to the wizard.</summary>
        private static int AddCourse(Site site, string name, int typeId)
        {
            // New courses go in with 30 minutes and state "0". The save answer sets hideCourseId
            // in script, and that number is parsed, so int.Parse throws FormatException if the
            // script is missing.
            string answer = Text(site.PostBack("Course/CourseEFRM.aspx", site.GetText("Course/CourseEFRM.aspx"), CourseFields(name, typeId, "30", "0")));
            Assert.Contains("新增成功", answer);
            return int.Parse(Regex.Match(answer, "getElementById\\('hideCourseId'\\)\\.value=([0-9]+)").Groups[1].Value);
        }

        /// <summary>Gives the course an attachment (the upload pages add such rows) and enables it on the wizard's preview.</summary>
        private static void Enable(Site site, int courseId)
        {
            // The attachment row must exist before btnOn is pressed; without one, enabling from
            // the preview is refused with 未添加课件.
            SqlHelper.Execute("INSERT INTO CourseAdjunct (CourseID, FileType, FileName, FilePath) VALUES (@id, 'doc', '讲义', 'a.doc')", SqlHelper.P("@id", courseId));
            string url = "Course/CoursePreview.aspx?id=" + courseId, page = site.GetText(url);
            // Opening the preview leaves the course as it is; its 设为启用 button enables it.
            Assert.Equal(0, (int)SqlHelper.Scalar("SELECT State FROM Course WHERE CourseID=@id", SqlHelper.P("@id", courseId)));
            Assert.Contains("设置启用成功", Text(site.PostBack(url, page, new Dictionary<string, string> { { "btnOn", "设为启用" } })));
        }

        /// <summary>Selects the tree node showing text (a postback on the tree); returns the new page.</summary>
        private static string Select(Site site, string url, string page, string tree, string text)
        {
            // Finds the node's __doPostBack argument (sel| plus digits and underscores) just
            // before the node text, which may be wrapped in a <font> tag; the text is
            // regex-escaped. The non-empty assertion fails here rather than posting an empty
            // argument.
            string arg = Regex.Match(page, "(sel\\|[0-9_]+)&#39;\\)\"[^>]*>(<font[^>]*>)?" + Regex.Escape(text) + "<").Groups[1].Value;
            Assert.NotEqual("", arg);
            return Text(site.PostBack(url, page, new Dictionary<string, string> { { "__EVENTARGUMENT", arg } }, tree));
        }

        /// <summary>The course list searched by name.</summary>
        private static string Search(Site site, string name)
        {
            string page = site.GetText("Course/CourseLFRM.aspx");
            // A fresh GET and then a search by name with ddlSearchType "0" and rblState "2". With
            // a tagged name, the course is the only hit.
            return Text(site.PostBack("Course/CourseLFRM.aspx", page, new Dictionary<string, string> { { "txtSearchName", name }, { "ddlSearchType", "0" }, { "rblState", "2" }, { "btnSearch", "查询" } }));
        }

        /// <summary>Posts the list page back with its first row ticked and the given button (or row command) used.</summary>
        private static string OnFirstRow(Site site, string page, string button, string target = "")
        {
            // ctl02 is the grid's first data row. A button is pressed by posting its name with any
            // value ("x"); with button "", the target carries a row command instead, such as a
            // row's ibtnDel.
            Dictionary<string, string> f = new Dictionary<string, string> { { "gvCourse$ctl02$chkSel", "on" }, { "ddlSearchType", "0" }, { "rblState", "2" } };
            if (button != "") f[button] = "x";
            return Text(site.PostBack("Course/CourseLFRM.aspx", page, f, target));
        }

        private static object Column(int courseId, string column)
        {
            // Reads one column of the course row as an object, so callers convert it with
            // Convert.ToInt32 or a cast.
            return SqlHelper.Scalar("SELECT " + column + " FROM Course WHERE CourseID=@id", SqlHelper.P("@id", courseId));
        }

        [Fact]
        public void CourseTypesAreAddedRenamedAndDeletedInTheTree()
        {
            Site site = Site.SignedIn("CourseTypeSEE");
            string name = NewName("类别"), renamed = NewName("改名");
            int id = AddType(site, name);
            Assert.Contains(">" + name + "<", site.GetText("Course/CourseTypeLFRM.aspx"));

            string url = "Course/CourseTypeEFRM.aspx?id=" + id;
            // A user with CourseSEE alone is redirected to Err_NoRight from the type edit page.
            Assert.EndsWith("/Err_NoRight.aspx", Site.SignedIn("CourseSEE").Get(url).Headers.Location.ToString());
            string page = site.GetText(url);
            Assert.Contains("value=\"" + name + "\"", page);
            Assert.Contains("修改类型成功", Text(site.PostBack(url, page, new Dictionary<string, string> { { "txtCourseTypeName", renamed }, { "btnOK", "保存" } })));
            page = site.GetText("Course/CourseTypeLFRM.aspx");
            Assert.Contains(">" + renamed + "<", page);
            Assert.DoesNotContain(">" + name + "<", page);

            // btnDel acts on the tree's selected node, so the renamed node is selected by a
            // postback first.
            page = Select(site, "Course/CourseTypeLFRM.aspx", page, "tree", renamed);
            page = Text(site.PostBack("Course/CourseTypeLFRM.aspx", page, new Dictionary<string, string> { { "btnDel", "删除类别" } }));
            Assert.Contains("删除类型成功", page);
            Assert.DoesNotContain(">" + renamed + "<", site.GetText("Course/CourseTypeLFRM.aspx"));
        }

        [Fact]
        public void ATypeWithSubTypesOrCoursesIsNotDeletedAndTypeNamesAreUnique()
        {
            Site site = Site.SignedIn("CourseTypeSEE", "CourseSEE");
            string parent = NewName("上级"), withCourse = NewName("有课");
            int parentId = AddType(site, parent);
            // No page adds a sub-type (new types are always top-level), so the test adds the row.
            SqlHelper.Execute("INSERT INTO CourseType (ParentID, Name, FullCode) VALUES (@p, @n, '')", SqlHelper.P("@p", parentId), SqlHelper.P("@n", NewName("下级")));
            // A second type gets a course; AddType's id goes straight into AddCourse.
            AddCourse(site, NewName("课程"), AddType(site, withCourse));

            string page = site.GetText("Course/CourseTypeLFRM.aspx");
            page = Select(site, "Course/CourseTypeLFRM.aspx", page, "tree", parent);
            // The parent with a sub-type and the type with a course are each refused, and the
            // parent is still listed afterwards.
            Assert.Contains("有下级类型", Text(site.PostBack("Course/CourseTypeLFRM.aspx", page, new Dictionary<string, string> { { "btnDel", "删除类别" } })));
            page = Select(site, "Course/CourseTypeLFRM.aspx", site.GetText("Course/CourseTypeLFRM.aspx"), "tree", withCourse);
            Assert.Contains("类型下有课程信息", Text(site.PostBack("Course/CourseTypeLFRM.aspx", page, new Dictionary<string, string> { { "btnDel", "删除类别" } })));
            Assert.Contains(">" + parent + "<", site.GetText("Course/CourseTypeLFRM.aspx"));

            page = site.GetText("Course/CourseTypeEFRM.aspx?id=0");
            // A new type under an existing name is refused. The count, which also takes in deleted
            // rows, stays 1.
            Assert.Contains("已有同名的课程类别", Text(site.PostBack("Course/CourseTypeEFRM.aspx?id=0", page, new Dictionary<string, string> { { "txtCourseTypeName", parent }, { "btnOK", "保存" } })));
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM CourseType WHERE Name=@n", SqlHelper.P("@n", parent)));
        }

        [Fact]
        public void CoursesAreAddedThroughTheWizardEditedSearchedAndDeleted()
        {
            Site site = Site.SignedIn("CourseTypeSEE", "CourseSEE");
            string type = NewName("类别"), name = NewName("课程"), renamed = NewName("新名");
            int id = AddCourse(site, name, AddType(site, type));
            // The row's lbtnEdit command answers with a redirect rather than a page, so Location
            // is read without Text. OriginalString holds "/Course/CourseWizard.aspx?CourseId="
            // plus the id.
            string wizard = site.PostBack("Course/CourseLFRM.aspx", Search(site, name), new Dictionary<string, string> { { "ddlSearchType", "0" }, { "rblState", "2" } }, "gvCourse$ctl02$lbtnEdit").Headers.Location.OriginalString;
            Assert.Equal("/Course/CourseWizard.aspx?CourseId=" + id, wizard);
            // The wizard loads the course's edit page into an iframe by script.
            Assert.Contains("iframeContent').src='CourseEFRM.aspx?id=" + id, site.GetText("Course/CourseWizard.aspx?CourseId=" + id));

            string url = "Course/CourseEFRM.aspx?id=" + id;
            string page = site.GetText(url);
            Assert.Contains(name, page);
            // The type id is read back from the course row so the edit keeps it, while minutes
            // change from 30 to 45.
            Dictionary<string, string> f = CourseFields(renamed, Convert.ToInt32(Column(id, "TypeID")), "45", "0");
            Assert.Contains("修改成功", Text(site.PostBack(url, page, f)));
            Assert.Equal(45, Convert.ToInt32(Column(id, "Minutes")));

            page = Search(site, renamed);
            // The list row shows name, type and minutes in that order, the count line says 1, and
            // the old name now finds nothing.
            Assert.Contains("<td>" + renamed + "</td><td>" + type + "</td><td>45</td>", page);
            Assert.Contains("共 <font color=red>1</font>", page);
            Assert.Contains("共 <font color=red>0</font>", Search(site, name));

            // The first row's delete icon is a postback target; it is posted with the row ticked
            // and no button.
            string del = Regex.Match(page, "__doPostBack\\(&#39;(gvCourse\\$ctl02\\$ibtnDel)&#39;").Groups[1].Value;
            Assert.Contains("删除成功", OnFirstRow(site, page, "", del));
            Assert.Contains("共 <font color=red>0</font>", Search(site, renamed));
        }

        [Fact]
        public void CoursesAreEnabledOnlyWithAnAttachmentAndDisabledFromTheList()
        {
            Site site = Site.SignedIn("CourseTypeSEE", "CourseSEE");
            string name = NewName("课程");
            int id = AddCourse(site, name, AddType(site, NewName("类别")));

            // Without an attachment, btnCanUse refuses and counts the course among those lacking
            // one, and State stays 0.
            Assert.Contains("有1门课程由于未添加附件", OnFirstRow(site, Search(site, name), "btnCanUse"));
            Assert.Equal(0, Convert.ToInt32(Column(id, "State")));

            // Attachments come from the upload pages; the test adds the row.
            SqlHelper.Execute("INSERT INTO CourseAdjunct (CourseID, FileType, FileName, FilePath) VALUES (@id, 'doc', '讲义', 'a.doc')", SqlHelper.P("@id", id));
            // With an attachment, the same button sets State to 1 and the list shows the course as
            // enabled.
            string page = OnFirstRow(site, Search(site, name), "btnCanUse");
            Assert.Contains("设置启用成功", page);
            Assert.Contains(">启用</span>", page);
            Assert.Equal(1, Convert.ToInt32(Column(id, "State")));

            // On this list, btnDel disables the course (state message and label) and the course is
            // still shown.
            page = OnFirstRow(site, Search(site, name), "btnDel");
            Assert.Contains("设置停用成功", page);
            Assert.Contains(">停用</span>", page);
        }

        [Fact]
        public void CourseEditRefusesShortLessonsAndTakenNamesAndListRefusesDeletingACourseWithAttachments()
        {
            Site site = Site.SignedIn("CourseTypeSEE", "CourseSEE");
            string name = NewName("课程");
            int typeId = AddType(site, NewName("类别"));
            int id = AddCourse(site, name, typeId);
            string page = site.GetText("Course/CourseEFRM.aspx");
            // Both posts use the same new-course page: a taken name is refused, and 4 minutes is
            // refused as below 5. Afterwards the type still holds only the first course.
            Assert.Contains("已有同名的课程", Text(site.PostBack("Course/CourseEFRM.aspx", page, CourseFields(name, typeId, "30", "0"))));
            Assert.Contains("大于等于5分钟", Text(site.PostBack("Course/CourseEFRM.aspx", page, CourseFields(NewName("课程"), typeId, "4", "0"))));
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM Course WHERE TypeID=@t", SqlHelper.P("@t", typeId)));

            // With an attachment, the row's delete is refused and Deleted stays 0.
            SqlHelper.Execute("INSERT INTO CourseAdjunct (CourseID, FileType, FileName, FilePath) VALUES (@id, 'doc', '讲义', 'a.doc')", SqlHelper.P("@id", id));
            page = Search(site, name);
            string del = Regex.Match(page, "__doPostBack\\(&#39;(gvCourse\\$ctl02\\$ibtnDel)&#39;").Groups[1].Value;
            Assert.Contains("该课程存在下属课件，不能删除", OnFirstRow(site, page, "", del));
            Assert.Equal(0, Convert.ToInt32(Column(id, "Deleted")));
        }

        [Fact]
        public void AssignUserSavesTheTickedUnitsOfACourseAndPreviewShowsTheCourse()
        {
            Site site = Site.SignedIn("CourseTypeSEE", "CourseSEE");
            // The first element of Site.NewUnit's result is used as the new unit's id.
            string unit = NewName("单位"), unitId = Site.NewUnit(unit)[0], type = NewName("类别"), name = NewName("课程");
            int id = AddCourse(site, name, AddType(site, type));
            string url = "Course/AssignUser.aspx?id=" + id;
            string page = site.GetText(url);
            string box = Regex.Match(page, "name=\"(TreeView1_cs_[0-9_]+)\" type=\"checkbox\" /><a[^>]*>" + unit + "<").Groups[1].Value;

            // Ticking the unit and saving writes a QueryCondition row with Type 3, where
            // ComeFromCon is the course id and ConditionValue is the unit id; reloading shows the
            // box checked.
            Assert.Contains("保存成功", Text(site.PostBack(url, page, new Dictionary<string, string> { { box, "on" }, { "btnSave", "保存" } })));
            Assert.Equal(unitId, SqlHelper.Scalar("SELECT ConditionValue FROM QueryCondition WHERE Type=3 AND ComeFromCon=@id", SqlHelper.P("@id", id)));
            Assert.Contains("name=\"" + box + "\" type=\"checkbox\" checked=\"checked\"", site.GetText(url));

            url = "Course/CoursePreview.aspx?id=" + id;
            page = site.GetText(url);
            Assert.Contains(">" + name + "<", page);
            Assert.Contains(">" + type + "<", page);
            // The preview shows the course's name and type, and enabling it there without an
            // attachment is refused.
            Assert.Contains("未添加课件", Text(site.PostBack(url, page, new Dictionary<string, string> { { "btnOn", "设为启用" } })));
        }

        [Fact]
        public void CoursesOfAUnitAndApprovedApplicationsAreTheLearnersCourses()
        {
            Site admin = Site.SignedIn("CourseTypeSEE", "CourseSEE");
            string unit = NewName("单位"), type = NewName("类别"), name = NewName("课程"), applied = NewName("选修");
            // Called with a second argument "", NewUnit's result gives the unit id first and, as
            // used below, the learner's user id second.
            string[] learner = Site.NewUnit(unit, "");
            string unitId = learner[0];
            int typeId = AddType(admin, type);
            int id = AddCourse(admin, name, typeId);
            int appliedId = AddCourse(admin, applied, typeId);
            // Both courses are enabled before being offered to the unit or applied for.
            Enable(admin, id);
            Enable(admin, appliedId);

            string url = "Course/SelectOrgCourse.aspx";
            // Selecting the unit in TreeView1 lists enabled courses by id. Moving one to the right
            // list and saving writes a CourseToOrg row for the unit.
            string page = Select(admin, url, admin.GetText(url), "TreeView1", unit);
            Assert.Contains("value=\"" + id + "\">" + name + "<", page);
            page = Text(admin.PostBack(url, page, new Dictionary<string, string> { { "lstLeftList", id.ToString() }, { "btnToRight", ">" } }));
            Assert.Contains("保存成功", Text(admin.PostBack(url, page, new Dictionary<string, string> { { "btnSave", "保存" } })));
            Assert.Equal(id, Convert.ToInt32(SqlHelper.Scalar("SELECT CourseId FROM CourseToOrg WHERE OrgId=@o", SqlHelper.P("@o", unitId))));

            // The unit's learner, whose application for the other course was approved (the application pages add such rows).
            SqlHelper.Execute("INSERT INTO ApplyCourse (ApplierID, ApplyCourseID, AuditID, ApplyTime) VALUES (@u, @c, 1, NOW())", SqlHelper.P("@u", learner[1]), SqlHelper.P("@c", appliedId));
            // Signs in as the unit's learner, with the unit name passed for both name arguments.
            Site site = Site.SignedInAs(learner[1], unit, unit);
            page = site.GetText("Course/LearnMyCourse.aspx");
            // LearnMyCourse lists the unit's course as 必修 and the applied course as 自选, two in
            // all.
            Assert.Matches("<td>必修</td><td><span[^>]*>" + name + "</span></td><td>" + type + "</td>", page);
            Assert.Matches("<td>自选</td><td><span[^>]*>" + applied + "</span></td><td>" + type + "</td>", page);
            Assert.Contains("共 <font color=red>2</font>", page);

            page = site.GetText("Course/MyCourse.aspx");
            // MyCourse lists only the applied course, with its 30 minutes, the 2 and 未考试; the
            // unit's course is absent.
            Assert.Contains("<td>" + applied + "</td><td>30</td><td>2</td><td>未考试</td>", page);
            Assert.DoesNotContain(name, page);
        }

        [Fact]
        public void CourseInfoAndTheSelfBuiltCourseListShowACourse()
        {
            Site site = Site.SignedIn("CourseTypeSEE", "CourseSEE");
            string type = NewName("类别"), name = NewName("课程");
            int id = AddCourse(site, name, AddType(site, type));
            // One pdf attachment, which CourseInfo shows as its name followed by the file type in
            // full-width brackets.
            SqlHelper.Execute("INSERT INTO CourseAdjunct (CourseID, FileType, FileName, FilePath) VALUES (@id, 'pdf', '讲义甲', 'a.pdf')", SqlHelper.P("@id", id));

            string page = site.GetText("Course/CourseInfo.aspx?id=" + id);
            Assert.Contains("lblName\">" + name + "<", page);
            Assert.Contains("lblType\">" + type + "<", page);
            Assert.Contains("lblDescrip\">描述" + name + "<", page);
            Assert.Contains("讲义甲（pdf）", page);

            page = site.GetText("Course/DIYCoursePreview.aspx");
            // The DIYCoursePreview list is searched with ddlSearchType "" and must show the
            // course's name, type and minutes as its single hit.
            page = Text(site.PostBack("Course/DIYCoursePreview.aspx", page, new Dictionary<string, string> { { "txtSearchName", name }, { "ddlSearchType", "" }, { "rblState", "2" }, { "btnSearch", "查询" } }));
            Assert.Contains("<td>" + name + "</td><td>" + type + "</td><td>30</td>", page);
            Assert.Contains("共 <font color=red>1</font>", page);
        }
    }
}
