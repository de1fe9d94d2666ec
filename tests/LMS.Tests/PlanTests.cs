/*
 * Drives the plan pages of the running site end to end, the way a signed-in browser would, and
 * checks what the pages show and what the database holds. The helpers chain: a page is fetched
 * with GetText, its form is posted back through Site.PostBack with the fields a user would fill,
 * and Text asserts a 200 answer and returns the markup for the next step. Ids come either from the
 * database or from scripts in the answers. Every name is made unique by NewName, so tests share
 * one database without colliding, and rows that no page can make are written through SqlHelper.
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
    public class PlanTests
    {
        /// <summary>
        /// Runs Site.UseSiteConfig before any test, so the site's appSettings and machineKey are in
        /// place before the first query or ticket encryption; the configured flag turns later calls
        /// into no-ops.
        /// </summary>
        static PlanTests()
        {
            Site.UseSiteConfig();
        }

        /// <summary>
        /// Appends the first 8 hex digits of a new Guid, for example "计类" + "3f2a9c1b". The pages
        /// reject duplicate type and plan names, so each run needs fresh ones.
        /// </summary>
        private static string NewName(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// Throws with the status code and body unless the answer is 200, then blocks on the body.
        /// The label passed on is always "Plan", whatever page was posted.
        /// </summary>
        private static string Text(System.Net.Http.HttpResponseMessage r)
        {
            Site.Assert200(r, "Plan");
            return r.Content.ReadAsStringAsync().Result;
        }

        /// <summary>Adds a plan type through its edit page; returns its id.</summary>
        private static int AddType(Site site, string name)
        {
            // Id 0 opens the edit page empty, as a new type.
            string page = site.GetText("Plan/PlanTypeEFRM.aspx?id=0");
            Assert.Contains("添加类型成功", Text(site.PostBack("Plan/PlanTypeEFRM.aspx?id=0", page, new Dictionary<string, string> { { "txtPlanTypeName", name }, { "btnOK", "保存" } })));
            // The id is looked up by name among rows not deleted; because the name came from
            // NewName, exactly one row is expected.
            return Convert.ToInt32(SqlHelper.Scalar("SELECT TypeID FROM PlanType WHERE Name=@n AND Deleted=0", SqlHelper.P("@n", name)));
        }

        /// <summary>Selects the tree node showing text (a postback on the tree); returns the new page.</summary>
        private static string Select(Site site, string page, string text)
        {
            // Finds the tree link whose text is the node name, optionally wrapped in a font tag,
            // and takes the "sel|" argument from its postback script, for example "sel|0_3". An
            // empty match fails the assertion below instead of posting a blank argument.
            string arg = Regex.Match(page, "(sel\\|[0-9_]+)&#39;\\)\"[^>]*>(<font[^>]*>)?" + Regex.Escape(text) + "<").Groups[1].Value;
            Assert.NotEqual("", arg);
            // The argument goes in __EVENTARGUMENT with "tree" as the event target, which is how
            // the tree's own link would post.
            return Text(site.PostBack("Plan/PlanTypeLFRM.aspx", page, new Dictionary<string, string> { { "__EVENTARGUMENT", arg } }, "tree"));
        }

        /// <summary>
        /// Selects the node on a freshly loaded tree and then posts the delete button. The answer
        /// is returned unchecked, so callers can assert either success or a refusal message.
        /// </summary>
        private static string Delete(Site site, string name)
        {
            string page = Select(site, site.GetText("Plan/PlanTypeLFRM.aspx"), name);
            return Text(site.PostBack("Plan/PlanTypeLFRM.aspx", page, new Dictionary<string, string> { { "btnDel", "删除类型" } }));
        }

        /// <summary>Adds a plan through the wizard's first step; returns the id it hands to the wizard.</summary>
        private static int AddPlan(Site site, string name, int typeId)
        {
            // Begin and end times go empty and the state radio is 0; the apply count is 0.
            string page = site.GetText("Plan/PlanInfoEFRM.aspx");
            string answer = Text(site.PostBack("Plan/PlanInfoEFRM.aspx", page, new Dictionary<string, string>
            {
                { "ddlPlanType", typeId.ToString() }, { "txtPlanName", name }, { "txtDescrip", "说明" + name }, { "txtBeginTime", "" }, { "txtEndTime", "" },
                { "rblIsCanApply", "1" }, { "txtApplyNum", "0" }, { "rblState", "0" }, { "btnSave", "保存" }
            }));
            Assert.Contains("新增计划成功", answer);
            // The new id only appears in a script that sets the hidePlanId field, so it is read
            // from there. If the save produced no such script, the match is empty and int.Parse
            // throws.
            return int.Parse(Regex.Match(answer, "getElementById\\('hidePlanId'\\)\\.value=([0-9]+)").Groups[1].Value);
        }

        /// <summary>An enabled course of 30 minutes through the course pages (an attachment row stands for the upload).</summary>
        private static string AddCourse(Site site)
        {
            // A new course type is made first, because the course form needs a type id from its
            // drop-down.
            string name = NewName("课程"), type = NewName("课类");
            string page = site.GetText("Course/CourseTypeEFRM.aspx?id=0");
            // This answer is not checked; the lookup on the next line fails instead if the type
            // was not saved.
            site.PostBack("Course/CourseTypeEFRM.aspx?id=0", page, new Dictionary<string, string> { { "txtCourseTypeName", type }, { "btnOK", "保存" } });
            int typeId = Convert.ToInt32(SqlHelper.Scalar("SELECT TypeID FROM CourseType WHERE Name=@n", SqlHelper.P("@n", type)));
            string answer = Text(site.PostBack("Course/CourseEFRM.aspx", site.GetText("Course/CourseEFRM.aspx"), new Dictionary<string, string>
            {
                { "txtName", name }, { "ddlTypeID", typeId.ToString() }, { "txtMinutes", "30" }, { "txtCost", "0" }, { "txtPoint", "1" },
                { "txtCredit", "1" }, { "rbtIsCanApply", "1" }, { "rbtIsMustExam", "0" }, { "rbtState", "0" }, { "txtDescrip", "" }, { "btnSave", "保存" }
            }));
            // As with plans, the course id is read from the script that fills hideCourseId.
            string id = Regex.Match(answer, "getElementById\\('hideCourseId'\\)\\.value=([0-9]+)").Groups[1].Value;
            // The attachment row is written straight to the table before the preview's enable
            // post, which is then expected to succeed.
            SqlHelper.Execute("INSERT INTO CourseAdjunct (CourseID, FileType, FileName, FilePath) VALUES (@id, 'doc', '讲义', 'a.doc')", SqlHelper.P("@id", id));
            string preview = "Course/CoursePreview.aspx?id=" + id;
            Assert.Contains("设置启用成功", Text(site.PostBack(preview, site.GetText(preview), new Dictionary<string, string> { { "btnOn", "设为启用" } })));
            return name;
        }

        /// <summary>Adds a study activity for the course through the AddCourse pop-up (search, choose, save).</summary>
        private static void AddCourseActivity(Site site, int planId, string course)
        {
            string url = "Plan/AddCourse.aspx?planid=" + planId;
            // The search narrows the course grid by name, so the wanted course should be the first
            // data row.
            string page = Text(site.PostBack(url, site.GetText(url), new Dictionary<string, string> { { "txtCourseName", course }, { "ddlCourseType", "" }, { "btnSearch", "查询" } }));
            // ctl02 is the first data row of a GridView (ctl01 is the header), so this takes the
            // select link of the first result.
            string choose = Regex.Match(page, "__doPostBack\\(&#39;(gvCourse\\$ctl02\\$lbtnSelect)&#39;").Groups[1].Value;
            // The search box is sent again with the select postback so the grid keeps the same
            // filtered rows.
            page = Text(site.PostBack(url, page, new Dictionary<string, string> { { "txtCourseName", course }, { "ddlCourseType", "" } }, choose));
            // After selection the page shows the chosen course name inside 【】 brackets.
            Assert.Contains("【" + course + "】", page);
            Assert.Contains("新增活动成功", Text(site.PostBack(url, page, new Dictionary<string, string> { { "txtActivityName", course }, { "txtCourseName", course }, { "ddlCourseType", "" }, { "btnSave", "保存" } })));
        }

        /// <summary>The plan list searched by name.</summary>
        private static string Search(Site site, string name)
        {
            string page = site.GetText("Plan/PlanLFRM.aspx");
            // The type and state filters are sent blank so only the name narrows the list.
            return Text(site.PostBack("Plan/PlanLFRM.aspx", page, new Dictionary<string, string> { { "ddlPlanType", "" }, { "txtPlanName", name }, { "ddlState", "" }, { "btnSearch", "查询" } }));
        }

        /// <summary>Runs a row command of the list's first row (searched by name).</summary>
        private static string OnFirstRow(Site site, string name, string control, Dictionary<string, string> fields = null)
        {
            // Each call reloads and searches, so the first row is the plan named, provided the
            // name is unique.
            string page = Search(site, name);
            // With control empty the pattern needs a target ending right after ctl02$, so usually
            // nothing matches, the target stays empty, and the post acts through a button field in
            // fields, as the delete test does.
            string target = Regex.Match(page, "__doPostBack\\(&#39;(gvTrainingPlan\\$ctl02\\$" + control + ")&#39;").Groups[1].Value;
            Dictionary<string, string> f = fields ?? new Dictionary<string, string>();
            // The filter fields are written into the caller's dictionary, overwriting any same
            // keys, so the postback keeps the list filtered to this plan.
            f["ddlPlanType"] = ""; f["txtPlanName"] = name; f["ddlState"] = "";
            return Text(site.PostBack("Plan/PlanLFRM.aspx", page, f, target));
        }

        private static int State(int planId)
        {
            // Tests treat 0 as disabled and 1 as enabled.
            return Convert.ToInt32(SqlHelper.Scalar("SELECT State FROM Plan WHERE PlanID=@id", SqlHelper.P("@id", planId)));
        }

        [Fact]
        public void PlanTypesAreAddedRenamedAndDeletedInTheTree()
        {
            // Only the type right is granted here; the access check below uses a second browser
            // that has only the plan right.
            Site site = Site.SignedIn("PlanTypeSEE");
            string name = NewName("计类"), renamed = NewName("改名");
            int id = AddType(site, name);
            Assert.Contains(">" + name + "<", site.GetText("Plan/PlanTypeLFRM.aspx"));

            string url = "Plan/PlanTypeEFRM.aspx?id=" + id;
            // A user without the type right is redirected to the no-right page; Site does not
            // follow redirects, so the Location header is read directly.
            Assert.EndsWith("/Err_NoRight.aspx", Site.SignedIn("PlanSEE").Get(url).Headers.Location.ToString());
            string page = site.GetText(url);
            // The edit page is expected to show the current name in the text box before renaming.
            Assert.Contains("value=\"" + name + "\"", page);
            Assert.Contains("修改类型成功", Text(site.PostBack(url, page, new Dictionary<string, string> { { "txtPlanTypeName", renamed }, { "btnOK", "保存" } })));
            page = site.GetText("Plan/PlanTypeLFRM.aspx");
            Assert.Contains(">" + renamed + "<", page);
            // Matching the name between > and < checks the tree node text, not other uses of the
            // string.
            Assert.DoesNotContain(">" + name + "<", page);

            Assert.Contains("删除类型成功", Delete(site, renamed));
            Assert.DoesNotContain(">" + renamed + "<", site.GetText("Plan/PlanTypeLFRM.aspx"));
        }

        [Fact]
        public void ATypeWithSubTypesOrPlansIsNotDeletedAndTypeNamesAreUnique()
        {
            // Both rights are needed, since a plan is added under one of the types.
            Site site = Site.SignedIn("PlanTypeSEE", "PlanSEE");
            string parent = NewName("上级"), withPlan = NewName("有计划");
            int parentId = AddType(site, parent);
            // No page adds a sub-type (new types are always top-level), so the test adds the row.
            SqlHelper.Execute("INSERT INTO PlanType (ParentID, Name, FullCode) VALUES (@p, @n, '')", SqlHelper.P("@p", parentId), SqlHelper.P("@n", NewName("下级")));
            // Adding a plan under the second type gives it a dependent plan, the other reason a
            // delete is refused.
            AddPlan(site, NewName("计划"), AddType(site, withPlan));

            // Each refusal has its own message: sub-types first, plans second.
            Assert.Contains("有下级类型", Delete(site, parent));
            Assert.Contains("类型下有计划信息", Delete(site, withPlan));
            string tree = site.GetText("Plan/PlanTypeLFRM.aspx");
            Assert.Contains(">" + parent + "<", tree);
            Assert.Contains(">" + withPlan + "<", tree);

            string page = site.GetText("Plan/PlanTypeEFRM.aspx?id=0");
            // Saving a new type under an existing name is refused, and the count below confirms no
            // second row was written.
            Assert.Contains("已有同名的计划类型", Text(site.PostBack("Plan/PlanTypeEFRM.aspx?id=0", page, new Dictionary<string, string> { { "txtPlanTypeName", parent }, { "btnOK", "保存" } })));
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM PlanType WHERE Name=@n", SqlHelper.P("@n", parent)));
        }

        [Fact]
        public void APlanIsBuiltThroughTheWizardAndEnabledAtPreview()
        {
            // Course rights are included because AddCourse goes through the course pages.
            Site site = Site.SignedIn("PlanTypeSEE", "PlanSEE", "CourseTypeSEE", "CourseSEE");
            string type = NewName("计类"), name = NewName("计划"), course = AddCourse(site), unit = NewName("单位");
            int id = AddPlan(site, name, AddType(site, type));
            string wizard = site.GetText("Plan/PlanWizard.aspx?PlanId=" + id);
            // The wizard page loads its first step into an iframe, with the plan id in the frame's
            // source.
            Assert.Contains("iframeContent').src='PlanInfoEFRM.aspx?planid=" + id, wizard);
            // The return button answers with a redirect to the list; OriginalString keeps the
            // relative path as the server sent it.
            Assert.Equal("/Plan/PlanLFRM.aspx", site.PostBack("Plan/PlanWizard.aspx?PlanId=" + id, wizard, new Dictionary<string, string> { { "btnReturn", "返回列表" } }).Headers.Location.OriginalString);

            AddCourseActivity(site, id, course);
            string page = site.GetText("Plan/SetActiveLFRM.aspx?planid=" + id);
            // The activity list labels a course activity 学习.
            Assert.Matches("<td>" + course + "</td><td><span[^>]*>学习</span>", page);

            // A line-type plan: its one step ends the plan once the course's 30 minutes are learned.
            page = site.GetText("Plan/PlanStepIntro.aspx?planid=" + id);
            Assert.Contains("【" + course + "】的学习时间大于等于30分钟", page);
            // ConditionType 2 with GreaterEqual '30' matches the 30 minutes AddCourse gives the
            // course.
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM Conditions WHERE PlanID=@id AND ConditionType=2 AND GreaterEqual='30'", SqlHelper.P("@id", id)));
            // A homework activity makes no step, so opening the flow again keeps the steps as they are.
            object step = SqlHelper.Scalar("SELECT ID FROM Plan_Step WHERE PlanId=@id", SqlHelper.P("@id", id));
            // The homework row is written directly, and its id is kept so it can be marked deleted
            // after the check.
            int homework = SqlHelper.Insert("INSERT INTO Activity (PlanID, Name, Type) VALUES (@id, '作业', 3)", SqlHelper.P("@id", id));
            site.GetText("Plan/PlanStepIntro.aspx?planid=" + id);
            Assert.Equal(step, SqlHelper.Scalar("SELECT ID FROM Plan_Step WHERE PlanId=@id", SqlHelper.P("@id", id)));
            // Marked deleted before the edit and preview steps, so it does not affect the activity
            // lookup or preview that follow.
            SqlHelper.Execute("UPDATE Activity SET Deleted=1 WHERE ID=@a", SqlHelper.P("@a", homework));
            // Editing the activity: the course chosen and the name typed stay through a search, and are saved.
            string edit = "Plan/AddCourse.aspx?planid=" + id + "&ID=" + SqlHelper.Scalar("SELECT ID FROM Activity WHERE PlanID=@id AND Type=1", SqlHelper.P("@id", id));
            page = Text(site.PostBack(edit, site.GetText(edit), new Dictionary<string, string> { { "txtCourseName", course }, { "ddlCourseType", "" }, { "btnSearch", "查询" } }));
            page = Text(site.PostBack(edit, page, new Dictionary<string, string> { { "txtCourseName", course }, { "ddlCourseType", "" } }, "gvCourse$ctl02$lbtnSelect"));
            // A second search is posted with a new activity name typed in, to check the form keeps
            // both the chosen course and the typed name across the postback.
            page = Text(site.PostBack(edit, page, new Dictionary<string, string> { { "txtActivityName", "学" + course }, { "txtCourseName", course }, { "ddlCourseType", "" }, { "btnSearch", "查询" } }));
            Assert.Contains("【" + course + "】", page);
            Assert.Contains("value=\"学" + course + "\"", page);
            Assert.Contains("修改成功", Text(site.PostBack(edit, page, new Dictionary<string, string> { { "txtActivityName", "学" + course }, { "txtCourseName", course }, { "ddlCourseType", "" }, { "btnSave", "保存" } })));
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM Activity WHERE PlanID=@id AND Type=1 AND Name=@n", SqlHelper.P("@id", id), SqlHelper.P("@n", "学" + course)));

            // Called with one empty name, so one user is made whose login and name both equal the
            // unit name; made holds the unit id, then that user's id.
            string[] made = Site.NewUnit(unit, "");
            string unitId = made[0];
            string url = "Plan/AssignUser.aspx?id=" + id;
            page = site.GetText(url);
            // Finds the name of the checkbox the tree draws just before the unit's label, so the
            // post can tick that node.
            string box = Regex.Match(page, "name=\"(TreeView1_cs_[0-9_]+)\" type=\"checkbox\" /><a[^>]*>" + unit + "<").Groups[1].Value;
            Assert.Contains("保存成功", Text(site.PostBack(url, page, new Dictionary<string, string> { { box, "on" }, { "btnSave", "保存" } })));
            // The target rule is stored with Type 1 and ComeFromCon set to the plan id, and its
            // value is the unit id.
            Assert.Equal(unitId, SqlHelper.Scalar("SELECT ConditionValue FROM QueryCondition WHERE Type=1 AND ComeFromCon=@id", SqlHelper.P("@id", id)));

            string preview = "Plan/PlanPreview.aspx?planid=" + id;
            page = site.GetText(preview);
            Assert.Contains(">" + type + "<", page);
            // The preview labels the plan's flow as 线型.
            Assert.Contains(">线型<", page);
            // Opening the preview leaves the plan as it is; its 启用 button enables it.
            Assert.Equal(0, State(id));
            Assert.Contains("计划启用成功", Text(site.PostBack(preview, page, new Dictionary<string, string> { { "btnOn", "启用" } })));
            Assert.Equal(1, State(id));
            // The list shows an enabled plan as green text.
            Assert.Contains("<font color=green>启用</font>", Search(site, name));
            // The unit's learner, signed in as the login would, has the plan among his own, and enters it from his home page.
            Site learner = Site.SignedInAs(made[1], unit, unit);
            Assert.Contains(name + "</td>", learner.GetText("Plan/PersonalPlans.aspx"));
            string home = Text(learner.PostBack("manframe_new.aspx", learner.GetText("manframe_new.aspx"), new Dictionary<string, string> { { "btnPlan", "我的计划" } }));
            // The first row's image button on the home page redirects to the learner's activity
            // page for the plan.
            Assert.Equal("/Plan/PersonalActivity.aspx?Id=" + id, learner.PostBack("manframe_new.aspx", home, new Dictionary<string, string>(), "gvTrainingPlan$ctl02$ibtn").Headers.Location.OriginalString);
        }

        [Fact]
        public void APlansTargetUsersAreChosenByUnitPreviewedAndSaved()
        {
            Site site = Site.SignedIn("PlanTypeSEE", "PlanSEE");
            string name = NewName("计划"), unit = NewName("单位");
            int id = AddPlan(site, name, AddType(site, NewName("计类")));
            AuthorityServiceClient client = Site.Authority();
            // The unit is made without users, so only its id comes back; the one user is added on
            // the next line.
            string type = client.GetBottomNode().ID, unitId = Site.NewUnit(unit)[0];
            // The placement string has the same "1|1-unit|type" form NewUnit uses, putting the
            // user in the new unit.
            client.AddUser(new User { LoginName = unit, UserCName = "员" + unit, UserEName = "a" }, "1|1-" + unitId + "|" + type);

            string page = Search(site, name);
            string target = Regex.Match(page, "__doPostBack\\(&#39;(gvTrainingPlan\\$ctl02\\$lbtnAssign)&#39;").Groups[1].Value;
            // The assign link answers with a redirect, and its Location gives the target page's
            // address.
            string url = site.PostBack("Plan/PlanLFRM.aspx", page, new Dictionary<string, string> { { "ddlPlanType", "" }, { "txtPlanName", name }, { "ddlState", "" } }, target).Headers.Location.ToString();
            Assert.Equal("/Plan/PlanTarget.aspx?id=" + id, url);
            page = site.GetText(url);
            string box = Regex.Match(page, "name=\"(TreeView1_cs_[0-9_]+)\" type=\"checkbox\" /><a[^>]*>" + unit + "<").Groups[1].Value;
            // Previewing with the unit ticked lists the users it would take in.
            page = Text(site.PostBack(url, page, new Dictionary<string, string> { { box, "on" }, { "btnShow", "预览人员" } }));
            // One record: the single user placed in the new unit.
            Assert.Contains("共 <font color=red>1</font> 条记录", page);
            Assert.Contains("<td>员" + unit + "</td><td>" + unit + "</td>", page);
            Assert.Contains("保存成功", Text(site.PostBack(url, page, new Dictionary<string, string> { { box, "on" }, { "btnSave", "保存" } })));
            // The saved rule also records the organisation type as its ConditionType.
            Assert.Equal(unitId, SqlHelper.Scalar("SELECT ConditionValue FROM QueryCondition WHERE Type=1 AND ComeFromCon=@id AND ConditionType=@t", SqlHelper.P("@id", id), SqlHelper.P("@t", type)));
        }

        [Fact]
        public void APlanWithACourseActivityIsCreatedInTheOnePageEditor()
        {
            Site site = Site.SignedIn("PlanTypeSEE", "PlanSEE", "CourseTypeSEE", "CourseSEE");
            string name = NewName("计划"), course = AddCourse(site), url = "Plan/PlanEFRM.aspx";
            int typeId = AddType(site, NewName("计类"));
            // Fields of the one-page editor sit inside Wizard1, so their names carry the Wizard1$
            // prefix.
            string page = Text(site.PostBack(url, site.GetText(url), new Dictionary<string, string>
            {
                { "Wizard1$ddlPlanType", typeId.ToString() }, { "Wizard1$txtPlanName", name }, { "Wizard1$txtDescrip", "说明" }, { "Wizard1$txtBeginTime", "" },
                { "Wizard1$txtEndTime", "" }, { "Wizard1$rblIsCanApply", "1" }, { "Wizard1$txtApplyNum", "0" }, { "Wizard1$btnStart", "保存" }
            }));
            Assert.Contains("新增计划成功", page);
            // This editor writes no id into the page, so the plan is found by name and type.
            int id = Convert.ToInt32(SqlHelper.Scalar("SELECT PlanID FROM Plan WHERE PlanName=@n AND TypeID=@t", SqlHelper.P("@n", name), SqlHelper.P("@t", typeId)));

            page = Text(site.PostBack(url, page, new Dictionary<string, string> { { "Wizard1$btnAddActivity", "添加活动" } }));
            // Activity type 1 is the study type, shown as 学习 in the grid below.
            page = Text(site.PostBack(url, page, new Dictionary<string, string> { { "Wizard1$txtActivityName", "学" + course }, { "Wizard1$dllActivityType", "1" }, { "Wizard1$btnSaveActivity", "保存活动" } }));
            Assert.Contains("新增活动成功", page);
            // A new activity has no course yet, so its setting column reads 未配置.
            Assert.Contains("<td>学" + course + "</td><td>学习</td><td>未配置</td>", page);
            page = Text(site.PostBack(url, page, new Dictionary<string, string>(), "Wizard1$gvSelectedActivity$ctl02$lbtnSetActivity"));
            // Singleline lets the non-greedy match run across rows to the first select link after
            // the course's cell, whatever its ctl index.
            string choose = Regex.Match(page, "<td>" + course + "</td>.*?__doPostBack\\(&#39;(Wizard1\\$gvCourse\\$ctl\\d+\\$lbtnSelect)&#39;", RegexOptions.Singleline).Groups[1].Value;
            page = Text(site.PostBack(url, page, new Dictionary<string, string>(), choose));
            Assert.Contains("设置成功", page);
            page = Text(site.PostBack(url, page, new Dictionary<string, string>(), "Wizard1$lbtnReturn"));
            // After setting, the third column shows the course name followed by 课程.
            Assert.Contains("<td>学" + course + "</td><td>学习</td><td>" + course + "课程</td>", page);
            // A study activity's ActivityID holds the course id, which is how it joins to Course.
            Assert.Equal(course, SqlHelper.Scalar("SELECT c.Name FROM Activity a JOIN Course c ON c.CourseID=a.ActivityID WHERE a.PlanID=@id AND a.Type=1 AND a.Deleted=0", SqlHelper.P("@id", id)));
        }

        [Fact]
        public void AHomeWorkActivityIsSetUpInTheOnePageEditorThroughSetHomeWork()
        {
            Site site = Site.SignedIn("PlanTypeSEE", "PlanSEE", "CourseTypeSEE", "CourseSEE");
            // h is the prefix of the SetHomeWork control nested in the wizard.
            string name = NewName("计划"), work = NewName("作业"), url = "Plan/PlanEFRM.aspx", h = "Wizard1$SetHomeWork1$";
            int typeId = AddType(site, NewName("计类")), courseId = ExamData.Course(site), question = ExamData.Question(courseId, 1, 1);
            string page = Text(site.PostBack(url, site.GetText(url), new Dictionary<string, string>
            {
                { "Wizard1$ddlPlanType", typeId.ToString() }, { "Wizard1$txtPlanName", name }, { "Wizard1$txtDescrip", "说明" }, { "Wizard1$txtBeginTime", "" },
                { "Wizard1$txtEndTime", "" }, { "Wizard1$rblIsCanApply", "1" }, { "Wizard1$txtApplyNum", "0" }, { "Wizard1$btnStart", "保存" }
            }));
            page = Text(site.PostBack(url, page, new Dictionary<string, string> { { "Wizard1$btnAddActivity", "添加活动" } }));
            // Activity type 3 is homework, shown as 作业.
            page = Text(site.PostBack(url, page, new Dictionary<string, string> { { "Wizard1$txtActivityName", "做" + work }, { "Wizard1$dllActivityType", "3" }, { "Wizard1$btnSaveActivity", "保存活动" } }));
            Assert.Contains("<td>做" + work + "</td><td>作业</td><td>未配置</td>", page);
            page = Text(site.PostBack(url, page, new Dictionary<string, string>(), "Wizard1$gvSelectedActivity$ctl02$lbtnSetActivity"));
            // The homework's base settings: pass mark 100, one single-choice question and none of
            // the other kinds.
            page = Text(site.PostBack(url, page, new Dictionary<string, string>
            {
                { h + "txtName", work }, { h + "txtPassMark", "100" }, { h + "ddlSetMarkType", "2" }, { h + "txtRadioNumber", "1" }, { h + "txtCheckNumber", "0" },
                { h + "txtOptionsNumber", "0" }, { h + "txtAnswerNumber", "0" }, { h + "btnAddBase", "保存作业信息" }
            }));
            Assert.Contains("新增成功", page);

            // One easy single choice of a course, drawn and saved; once the course is stopped, a new draw's save is refused and the saved question stays.
            page = ExamData.Click(site, url, page, h + "ibtnStepTwo");
            page = Text(site.PostBack(url, page, new Dictionary<string, string> { { h + "btnAddCourse", "添加科目设置" } }));
            // Choosing the subject is posted with the drop-down as event target, as its
            // auto-postback would.
            page = Text(site.PostBack(url, page, new Dictionary<string, string> { { h + "ddlSubject", courseId.ToString() } }, h + "ddlSubject"));
            // Asks for one easy single-choice question from the course.
            page = Text(site.PostBack(url, page, new Dictionary<string, string> { { h + "ddlSubject", courseId.ToString() }, { h + "txtRadioButtons", "1" }, { h + "txtRadioEasy", "1" }, { h + "btnAdd", "保存" } }));
            page = ExamData.Click(site, url, page, h + "btnGetQuestion");
            Assert.Contains("保存题目成功", Text(site.PostBack(url, page, new Dictionary<string, string> { { h + "btnSave", "保存试题" } })));
            // The course is stopped directly in the database between two draws.
            SqlHelper.Execute("UPDATE Course SET State=0 WHERE CourseID=@c", SqlHelper.P("@c", courseId));
            page = ExamData.Click(site, url, page, h + "btnGetQuestion");
            // The save after the new draw names the stopped subject and is refused.
            Assert.Contains("存在停用的科目", Text(site.PostBack(url, page, new Dictionary<string, string> { { h + "btnSave", "保存试题" } })));
            // Only the question saved before the stop is stored for this homework.
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM SameHomeWorkQuestion q JOIN HomeWorkSet h ON h.HomeWorkID=q.HomeWorkID WHERE h.HomeWorkName=@n AND q.ThemaID=@q",
                SqlHelper.P("@n", work), SqlHelper.P("@q", question)));

            page = Text(site.PostBack(url, page, new Dictionary<string, string>(), "Wizard1$lbtnReturn"));
            // The row's setting column now starts with the homework name.
            Assert.Contains("<td>做" + work + "</td><td>作业</td><td>" + work, page);
            // Opened again before its points per type are saved, the homework shows its step one.
            Assert.Contains("value=\"" + work + "\"", Text(site.PostBack(url, page, new Dictionary<string, string>(), "Wizard1$gvSelectedActivity$ctl02$lbtnSetActivity")));
            // Exactly one homework activity of this plan points at a homework set of this name.
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM Activity a JOIN Plan p ON p.PlanID=a.PlanID JOIN HomeWorkSet h ON h.HomeWorkID=a.ActivityID"
                + " WHERE p.PlanName=@p AND a.Type=3 AND h.HomeWorkName=@n", SqlHelper.P("@p", name), SqlHelper.P("@n", work)));
        }

        /// <summary>Adds an exam activity to the plan on AddExam (SetPlanExam): marks 100/count, one easy single-choice question drawn from the course; returns its name.</summary>
        private static string AddExamActivity(Site site, int planId, int courseId)
        {
            // p is the prefix of the SetPlanExam control on the page.
            string exam = NewName("考试"), url = "Plan/AddExam.aspx?planid=" + planId, p = "SetPlanExam1$";
            // Every post copies these three drop-down values into a new dictionary, so each
            // request carries them, and the collection initializers add to the copy rather than to
            // select.
            Dictionary<string, string> select = new Dictionary<string, string> { { p + "ddlType", "2" }, { p + "ddlSetMarkType", "1" }, { p + "ddlGetType", "1" } };

            // Exam time 30, pass mark 60 and one single-choice question.
            string page = Text(site.PostBack(url, site.GetText(url), new Dictionary<string, string>(select)
            {
                { p + "txtName", exam }, { p + "txtTime", "30" }, { p + "txtPassMark", "60" }, { p + "txtRadioNumber", "1" }, { p + "btnAddBase", "保存考试信息" }
            }));
            Assert.Contains("新增考试活动成功", page);
            page = ExamData.Click(site, url, page, p + "ibtnStepTwo", new Dictionary<string, string>(select));
            page = Text(site.PostBack(url, page, new Dictionary<string, string>(select) { { p + "btnAddCourse", "添加科目设置" } }));
            page = Text(site.PostBack(url, page, new Dictionary<string, string>(select) { { p + "ddlSubject", courseId.ToString() } }, p + "ddlSubject"));
            Assert.Contains("新增成功", Text(site.PostBack(url, page, new Dictionary<string, string>(select)
            {
                { p + "ddlSubject", courseId.ToString() }, { p + "txtRadioButtons", "1" }, { p + "txtRadioEasy", "1" }, { p + "btnAdd", "保存" }
            })));
            // The end step's save confirms the whole exam set-up.
            Assert.Contains("保存成功", ExamData.Click(site, url, page, p + "btnEnd", new Dictionary<string, string>(select)));
            return exam;
        }

        [Fact]
        public void AnExamActivityIsAddedToAPlanThroughSetPlanExam()
        {
            Site site = Site.SignedIn("PlanTypeSEE", "PlanSEE", "CourseTypeSEE", "CourseSEE");
            int id = AddPlan(site, NewName("计划"), AddType(site, NewName("计类")));
            int courseId = ExamData.Course(site);
            ExamData.Question(courseId, 1, 1);
            string exam = AddExamActivity(site, id, courseId);

            // The activity must be linked through ActivityInPlan and its exam set must be enabled
            // with one single-choice question and 30 minutes, all in one row.
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM Activity a JOIN ActivityInPlan i ON i.ActivityID=a.ID AND i.PlanID=a.PlanID JOIN PlanExamSet e ON e.ExamID=a.ActivityID"
                + " WHERE a.PlanID=@id AND a.Type=2 AND a.Name=@n AND e.ExamName=@n AND e.State=1 AND e.RadioButtons=1 AND e.ExamTime=30", SqlHelper.P("@id", id), SqlHelper.P("@n", exam)));
        }

        [Fact]
        public void ALearnerTakesThePlansExamFromItsActivities()
        {
            Site site = Site.SignedIn("PlanTypeSEE", "PlanSEE", "CourseTypeSEE", "CourseSEE");
            int id = AddPlan(site, NewName("计划"), AddType(site, NewName("计类")));
            int courseId = ExamData.Course(site);
            int question = ExamData.Question(courseId, 1, 1);
            // Two options are added to the drawn question, so the learner has answers to choose
            // from.
            SqlHelper.Execute("INSERT INTO ExamOptions (ThemaID, Content, OptionType) VALUES (@q, '甲', 1), (@q, '乙', 1)", SqlHelper.P("@q", question));
            string exam = AddExamActivity(site, id, courseId);
            int examId = SqlHelper.Count("SELECT ActivityID FROM Activity WHERE PlanID=@id AND Type=2", SqlHelper.P("@id", id));
            // NewUnit with one empty name makes one learner; index 1 is that user's id.
            string learner = Site.NewUnit(NewName("学员"), "")[1];
            // The learner is joined to the plan directly with a passed application, skipping the
            // apply flow.
            SqlHelper.Execute("INSERT INTO ApplyPlan (PlanID, UserID, IsPass) VALUES (@p, @u, 1)", SqlHelper.P("@p", id), SqlHelper.P("@u", learner));

            Site l = Site.SignedInAs(learner, "l", "学员");
            string url = "Plan/PersonalActivity.aspx?Id=" + id;
            // The first activity row's button redirects to the online exam page for this exam.
            System.Net.Http.HttpResponseMessage r = l.PostBack(url, l.GetText(url), new Dictionary<string, string>(), "gvActivitys$ctl02$ibtnActivity");
            Assert.Equal("/Exam/OnLineExamPlan.aspx?ExamID=" + examId, r.Headers.Location.OriginalString);
            string examUrl = r.Headers.Location.OriginalString;
            // From here on, requests name the activity page as Referer.
            l.Referer = url;
            string page = l.GetText(examUrl);
            Assert.Contains(exam, page);
            page = Text(l.PostBack(examUrl, page, new Dictionary<string, string> { { "btnStart", "开始考试" } }));
            Assert.Contains("（单选题）", page);
            // Answers A on the first question of the repeater and hands the paper in.
            page = Text(l.PostBack(examUrl, page, new Dictionary<string, string> { { "ExamPaper1$rptQuestion$ctl00$rblOption", "A" }, { "btnEnd", "交卷" } }));
            Assert.Contains("考试结束！您的得分：100", page);

            // Mark 100, passed and finished are read as one comma-joined string.
            Assert.Equal("100,1,1", (string)SqlHelper.Scalar("SELECT CONCAT(ExamMark, ',', IsPass, ',', IsCurrentFinish) FROM UserExamMark WHERE ExamID=@e AND Type=2 AND UserID=@u",
                SqlHelper.P("@e", examId), SqlHelper.P("@u", learner)));
            Assert.Equal("A", (string)SqlHelper.Scalar("SELECT Answer FROM UserAnswer WHERE ExamNameID=@e AND Type=2 AND UserID=@u AND ThemaID=@q",
                SqlHelper.P("@e", examId), SqlHelper.P("@u", learner), SqlHelper.P("@q", question)));
            // Opening the exam again shows it as already passed.
            Assert.Contains("该考试您已通过", l.GetText(examUrl));
        }

        [Fact]
        public void PlansWithoutSetActivitiesOrFinishConditionsAreNotEnabledAndPlanNamesAreUnique()
        {
            // Only plan rights are given, since no course is made here.
            Site site = Site.SignedIn("PlanTypeSEE", "PlanSEE");
            int typeId = AddType(site, NewName("计类"));
            string name = NewName("计划");
            int id = AddPlan(site, name, typeId);
            // The flow's finish-condition pop-up opens with the plan's empty activity list.
            Assert.Contains("name=\"ddlActivitys\"", site.GetText("Plan/AddStepCon.aspx?planid=" + id + "&contype=2"));

            string preview = "Plan/PlanPreview.aspx?planid=" + id;
            // A plan with no finish condition is refused at the preview.
            Assert.Contains("没有计划的完成条件", Text(site.PostBack(preview, site.GetText(preview), new Dictionary<string, string> { { "btnOn", "启用" } })));
            // The list's state switch gives the same refusal.
            Assert.Contains("没有计划的完成条件", OnFirstRow(site, name, "lbtnChangeState"));
            // An exam activity not yet set up (the exam pop-up adds it before its settings are saved).
            SqlHelper.Execute("INSERT INTO Activity (PlanID, Name, Type) VALUES (@id, '考试', 2)", SqlHelper.P("@id", id));
            // With a condition still missing, the refusal now names the unconfigured activity.
            Assert.Contains("还有未配置好的活动", OnFirstRow(site, name, "lbtnChangeState"));
            Assert.Equal(0, State(id));

            string page = site.GetText("Plan/PlanInfoEFRM.aspx");
            // A second plan with the same name is refused, and no second row is written.
            Assert.Contains("已经存在相同名字的培训计划", Text(site.PostBack("Plan/PlanInfoEFRM.aspx", page, new Dictionary<string, string>
            {
                { "ddlPlanType", typeId.ToString() }, { "txtPlanName", name }, { "txtApplyNum", "0" }, { "rblIsCanApply", "1" }, { "rblState", "0" }, { "btnSave", "保存" }
            })));
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM Plan WHERE PlanName=@n", SqlHelper.P("@n", name)));
        }

        [Fact]
        public void PlansAreDisabledAndDeletedFromTheList()
        {
            Site site = Site.SignedIn("PlanTypeSEE", "PlanSEE");
            string name = NewName("计划");
            int id = AddPlan(site, name, AddType(site, NewName("计类")));
            // Enabling needs activities and conditions (the wizard test); here the plan is set enabled.
            SqlHelper.Execute("UPDATE Plan SET State=1 WHERE PlanID=@id", SqlHelper.P("@id", id));

            // Switching an enabled plan disables it; the row then shows 停用 in maroon.
            Assert.Contains("<font color=Maroon>停用</font>", OnFirstRow(site, name, "lbtnChangeState"));
            Assert.Equal(0, State(id));

            // With control empty no row link is targeted; ticking the first row's box and posting
            // the delete button deletes it.
            Assert.Contains("删除成功", OnFirstRow(site, name, "", new Dictionary<string, string> { { "gvTrainingPlan$ctl02$chkSel", "on" }, { "btnDel", "删除" } }));
            // Searching for the name afterwards finds zero records.
            Assert.Contains("共 <font color=red>0</font>", Search(site, name));
        }
    }
}
