/*
 * Drives the Authority pages over HTTP postbacks to check organisation units, user groups, group
 * membership and group rights. The service client and the login web service are used to set up
 * data and to read results back. Each test signs in with a set of right codes and builds its own
 * units, users or groups under names carrying a random tag. It then posts forms built on the
 * previously returned page and checks the messages in the HTML. Helpers pull ids and postback
 * targets out of that HTML with regular expressions, so each request depends on the page returned
 * by the one before it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.ServiceModel;
using System.Text.RegularExpressions;
using SMART_Authority.Model;
using Xunit;

namespace LMS.Tests
{
    /// <summary>The organisation tree, user groups, their members and their rights (/Authority/).</summary>
    public class AuthorityTests
    {
        /// <summary>
        /// Static constructor: Site.UseSiteConfig runs once, before the first test of this class
        /// creates an instance, so every test here runs after it.
        /// </summary>
        static AuthorityTests()
        {
            Site.UseSiteConfig();
        }

        /// <summary>
        /// Page paths relative to the site; OrgUrl with "?ID=" plus a unit id opens an existing
        /// unit, while OrgUrl alone saves a new one.
        /// </summary>
        private const string OrgUrl = "Authority/Organization.aspx";
        private const string GroupUrl = "Authority/UserGroupLFRM.aspx";

        /// <summary>
        /// First eight of the 32 hex digits of a new GUID (format "N" has no hyphens), e.g.
        /// "3f2a9c1e". It is appended to names so that units, users and groups from different runs
        /// are unlikely to collide, and lookups by name find only this run's row.
        /// </summary>
        private static string Tag()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// Fails the test through Site.Assert200 unless the response is status 200, then reads the
        /// body by blocking on .Result. Form posts go through it so that the next post can reuse
        /// the returned HTML.
        /// </summary>
        private static string Text(HttpResponseMessage r)
        {
            Site.Assert200(r, "Authority");
            return r.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Turns alternating names and values into form fields: F("btnDel", "删除") gives one field
        /// btnDel=删除, and F() gives an empty set. A repeated name keeps its last value, and an odd
        /// count throws IndexOutOfRangeException when reading the missing value.
        /// </summary>
        private static Dictionary<string, string> F(params string[] pairs)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            for (int i = 0; i < pairs.Length; i += 2) d[pairs[i]] = pairs[i + 1];
            return d;
        }

        /// <summary>Saves the unit on the organisation page at url: its type, then its parent and name, as a person picks them.</summary>
        private static string SaveUnit(Site site, string url, string type, string parent, string name)
        {
            // Two posts, as in the browser. The first only changes ddlTree, with ddlTree as the
            // event target. The second posts the full form with the save button on the page the
            // first one returned, so it carries the form state left by the type change. The save
            // response is returned for message checks.
            string page = Text(site.PostBack(url, site.GetText(url), F("ddlTree", type, "active", "rbtnActive"), "ddlTree"));
            return Text(site.PostBack(url, page, F("ddlTree", type, "ddlOrg", parent, "txtCName", name, "active", "rbtnActive", "btnSave", "保存")));
        }

        /// <summary>The unit's id, read from its link in the left tree ("" when the tree doesn't show it).</summary>
        private static string UnitId(Site site, string name)
        {
            // Group 1 is the digits of the ID query value in the link whose text is exactly the
            // name. For example, href="Organization.aspx?ID=42" ...>部门3f2a9c1e< gives "42". With
            // no match Groups[1].Value is "", which the tests use to check that a unit is gone.
            return Regex.Match(site.GetText("Authority/OrganizationLeft.aspx"), "href=\"Organization\\.aspx\\?ID=(\\d+)\"[^>]*>" + name + "<").Groups[1].Value;
        }

        private static string DeleteUnit(Site site, string id)
        {
            // Loads the unit's own page first so that the delete post carries that page's form
            // state; the tests check the returned page for the success or refusal message.
            string url = OrgUrl + "?ID=" + id;
            return Text(site.PostBack(url, site.GetText(url), F("btnDel", "删除")));
        }

        /// <summary>A bottom unit under the root with users 甲 and 乙, and a user 丙 in the root only: [unit, 甲, 乙, 丙].</summary>
        private static string[] UnitWithUsers(string unit)
        {
            AuthorityServiceClient client = Site.Authority();
            // type is the bottom node's ID, and org is the first element of what Site.NewUnit
            // returns, used as the new unit's id.
            string type = client.GetBottomNode().ID, org = Site.NewUnit(unit)[0];
            foreach (string name in new[] { "甲", "乙", "丙" })
            {
                // The second argument differs by user. With org "57" and type "2", 甲 and 乙 get
                // "1|1-57|2", while 丙 gets "1|1", which puts 丙 in the root only.
                client.AddUser(new User { LoginName = unit + name, UserCName = unit + name }, "1|1" + (name == "丙" ? "" : "-" + org + "|" + type));
            }
            // Each user is found again by passing unit + name as the second argument of
            // GetUserByCon, and the first match's ID is taken. The result order [unit, 甲, 乙, 丙] is
            // what the tests index as ids[0] to ids[3].
            return new[] { org }.Concat(new[] { "甲", "乙", "丙" }.Select(n => client.GetUserByCon("", unit + n, "")[0].ID)).ToArray();
        }

        private static string NewGroup(string name)
        {
            AuthorityServiceClient client = Site.Authority();
            // The group is created active with BelongToOrgId "ALL" and then read back by a
            // condition string on CName. The first row's ID is taken, so the tagged name is what
            // keeps the lookup to this group.
            client.AddUserGroup(new UserGroup { CName = name, BelongToOrgId = "ALL", IsActive = true });
            return client.GetUserGroupByCon(" and CName='" + name + "'")[0].ID;
        }

        /// <summary>Clicks the group's command ("lbtnUser" or "lbtnRight") in the left list and returns the page it sends the right frame to.</summary>
        private static string OpenFromLeft(Site site, string group, string command)
        {
            string left = site.GetText("Authority/UserGroupLeft.aspx");
            // In the left list the group name is followed by its links. This takes the first
            // __doPostBack target after the name that ends in the command, with the quotes
            // HTML-encoded as &#39;. Singleline lets .*? cross line breaks.
            string target = Regex.Match(left, group + "\\s*<a.*?__doPostBack\\(&#39;([^&]*" + command + ")&#39;", RegexOptions.Singleline).Groups[1].Value;
            // Posting with no fields and that target raises the link's command. The answer does
            // not navigate by itself but carries script that sets parent.newMain.location.href.
            string answer = Text(site.PostBack("Authority/UserGroupLeft.aspx", left, F(), target));
            // The script's URL is relative to Authority/, so 'UserGroupRight.aspx?GroupId=9'
            // becomes "Authority/UserGroupRight.aspx?GroupId=9", the form the rights test asserts.
            return "Authority/" + Regex.Match(answer, "parent\\.newMain\\.location\\.href='([^']*)'").Groups[1].Value;
        }

        /// <summary>The right-code check boxes of the rights page: value -> posted name.</summary>
        private static Dictionary<string, string> RightBoxes(string page)
        {
            // Keys are the boxes' value attributes (right codes such as "LoginLogSEE") and values
            // are their name attributes. A test ticks a box by posting name=code, as a browser
            // does. ToDictionary throws ArgumentException if two boxes share a value.
            return Regex.Matches(page, "<input[^>]*chkAction[^>]*>").Cast<Match>().ToDictionary(
                m => Regex.Match(m.Value, "value=\"([^\"]*)\"").Groups[1].Value, m => Regex.Match(m.Value, "name=\"([^\"]*)\"").Groups[1].Value);
        }

        private static string[] Rights(string userId)
        {
            // Reads the user's stored rights through the login web service with the argument
            // "0005", keeps each row's ActionFunCode and sorts them. Tests can then compare with
            // fixed alphabetical arrays such as {"AfficheSEE", "LoginLogSEE", "PlanSEE"}.
            return new WebServiceLogin.WSLogin().GetUserRight(userId, "0005").Rows.Cast<DataRow>().Select(r => (string)r["ActionFunCode"]).OrderBy(c => c).ToArray();
        }

        [Fact]
        public void OrganisationTreeTakesAUnitUnderAnotherEditsItAndDeletesALeaf()
        {
            Site site = Site.SignedIn("LMSOrgSEE");
            string tag = Tag(), branch = "分公司" + tag, dept = "部门" + tag, renamed = "科室" + tag;
            // Type "3" under parent "1" makes the branch, and type "2" under the branch makes the
            // department. The ids come from the left tree, not from the save responses.
            Assert.Contains("保存成功", SaveUnit(site, OrgUrl, "3", "1", branch));
            string branchId = UnitId(site, branch);
            Assert.Contains("保存成功", SaveUnit(site, OrgUrl, "2", branchId, dept));
            string deptId = UnitId(site, dept);
            // The department's page must show the branch as the selected option of ddlOrg, which
            // shows the parent was stored.
            Assert.Contains("selected=\"selected\" value=\"" + branchId + "\"", Site.Select(site.GetText(OrgUrl + "?ID=" + deptId), "ddlOrg"));

            // Saving on the ?ID= page edits the same unit: the same id is found under the new
            // name, and the old name no longer appears.
            Assert.Contains("保存成功", SaveUnit(site, OrgUrl + "?ID=" + deptId, "2", branchId, renamed));
            Assert.Equal(deptId, UnitId(site, renamed));
            Assert.Equal("", UnitId(site, dept));

            // Deleting the leaf department removes it from the tree, while its parent branch
            // stays.
            Assert.Contains("删除成功", DeleteUnit(site, deptId));
            Assert.Equal("", UnitId(site, renamed));
            Assert.Equal(branchId, UnitId(site, branch));
        }

        [Fact]
        public void UnitsWithSubunitsOrUsersAreNotDeletedAndASecondRootOrANamelessUnitIsNotSaved()
        {
            Site site = Site.SignedIn("LMSOrgSEE");
            string tag = Tag(), branch = "分公司" + tag, dept = "部门" + tag, root = "集团" + tag;
            SaveUnit(site, OrgUrl, "3", "1", branch);
            string branchId = UnitId(site, branch);
            SaveUnit(site, OrgUrl, "2", branchId, dept);
            string deptId = UnitId(site, dept);
            // The branch still has the department under it, so its deletion is refused.
            Assert.Contains("该机构包含子机构", DeleteUnit(site, branchId));
            // A user is placed in the department through the string "1|1-<branch>|3-<dept>|2", so
            // that the childless department is refused for holding users.
            Site.Authority().AddUser(new User { LoginName = dept, UserCName = dept }, "1|1-" + branchId + "|3-" + deptId + "|2");
            Assert.Contains("该机构下存在用户", DeleteUnit(site, deptId));
            // Both refused deletions leave the units in the tree.
            Assert.Equal(branchId, UnitId(site, branch));
            Assert.Equal(deptId, UnitId(site, dept));

            // Another unit of type "1" under parent "0" is refused and never shows up in the tree;
            // a blank name is refused with its own message.
            Assert.Contains("根机构类型的机构只能有一个", SaveUnit(site, OrgUrl, "1", "0", root));
            Assert.Equal("", UnitId(site, root));
            Assert.Contains("请填写中文名称", SaveUnit(site, OrgUrl, "3", "1", ""));
        }

        [Fact]
        public void UserGroupsAreListedAddedRenamedAndDeleted()
        {
            Site site = Site.SignedIn("LMSUserGroupSEE");
            string tag = Tag(), name = "组" + tag, renamed = "群" + tag;
            // btnAdd returns the grid with a new editable row. The target of its save link is
            // taken from the __doPostBack whose link text is 保存.
            string page = Text(site.PostBack(GroupUrl, site.GetText(GroupUrl), F("btnAdd", "新增")));
            string update = Regex.Match(page, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;&#39;\\)\">保存<").Groups[1].Value;
            // In ASP.NET GridView naming, ctl02 is the first data row (ctl01 is the header), and
            // the new row sits there.
            page = Text(site.PostBack(GroupUrl, page, F("gvUserGroup$ctl02$txtCName", name, "gvUserGroup$ctl02$cboxIsActive", "on"), update));
            Assert.Contains("更新成功", page);
            Assert.Contains(name, site.GetText("Authority/UserGroupLeft.aspx"));

            // The index of the <tr> holding the name, minus 1 for the header row, gives the
            // zero-based data row; for example, the name in the third <tr> gives 1.
            int row = Regex.Matches(page, "<tr.*?</tr>", RegexOptions.Singleline).Cast<Match>().Select(m => m.Value).ToList().FindIndex(r => r.Contains(name)) - 1;
            // Controls of data row n are named ctl(n+2) with two digits, so row 1 gives
            // "gvUserGroup$ctl03$".
            string ctl = "gvUserGroup$ctl" + (row + 2).ToString("00") + "$";
            // Posting "Edit$" plus the row index to the grid puts that row in edit mode, and the
            // save link is then read again from this new page.
            page = Text(site.PostBack(GroupUrl, page, F("__EVENTARGUMENT", "Edit$" + row), "gvUserGroup"));
            update = Regex.Match(page, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;&#39;\\)\">保存<").Groups[1].Value;
            page = Text(site.PostBack(GroupUrl, page, F(ctl + "txtCName", renamed, ctl + "cboxIsActive", "on"), update));
            Assert.Contains(renamed, page);
            Assert.DoesNotContain(name, site.GetText("Authority/UserGroupLeft.aspx"));

            // Ticking the row's chkSel and pressing btnDel must remove the group from both the
            // grid and the left list.
            page = Text(site.PostBack(GroupUrl, page, F(ctl + "chkSel", "on", "btnDel", "删除")));
            Assert.DoesNotContain(renamed, page);
            Assert.DoesNotContain(renamed, site.GetText("Authority/UserGroupLeft.aspx"));
        }

        [Fact]
        public void AGroupWithoutAChineseNameIsNotSaved()
        {
            Site site = Site.SignedIn("LMSUserGroupSEE");
            // Counting all groups (empty condition) before and after shows that the refused save
            // added no row.
            int before = Site.Authority().GetUserGroupByCon("").Length;
            string page = Text(site.PostBack(GroupUrl, site.GetText(GroupUrl), F("btnAdd", "新增")));
            string update = Regex.Match(page, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;&#39;\\)\">保存<").Groups[1].Value;
            // Only the Chinese name is blank; the English name is filled so that the refusal comes
            // from the missing Chinese name.
            Assert.Contains("请填写中文名", Text(site.PostBack(GroupUrl, page, F("gvUserGroup$ctl02$txtCName", "", "gvUserGroup$ctl02$txtEName", "Nameless"), update)));
            Assert.Equal(before, Site.Authority().GetUserGroupByCon("").Length);
        }

        [Fact]
        public void GroupMembersArePickedFromTheTreeAndListsPreviewedSavedAndShownAgain()
        {
            string unit = "单位" + Tag();
            string[] ids = UnitWithUsers(unit);
            string group = "组" + Tag();
            NewGroup(group);
            Site site = Site.SignedIn("LMSUserGroupRightSEE");
            string url = OpenFromLeft(site, group, "lbtnUser");
            string page = site.GetText(url);
            // The tree check box for the test's unit is found by the link text right after it. Its
            // posted name, TreeView1_cs_ plus digits, is sent with every later post, because an
            // unchecked box is not submitted and the tick would otherwise be lost.
            string box = Regex.Match(page, "name=\"(TreeView1_cs_[0-9_]+)\" type=\"checkbox\" /><a[^>]*>" + unit + "<").Groups[1].Value;

            // btnWhiteAdd brings up ChooseUserWhite on the same page. The root node of its tree,
            // 总公司, is then selected by posting that node's sel| argument to the tree.
            page = Text(site.PostBack(url, page, F(box, "on", "btnWhiteAdd", "添加")));
            string root = Regex.Match(page, "ChooseUserWhite\\$tree&#39;,&#39;(sel\\|[0-9_]+)&#39;\\)\"[^>]*>总公司<").Groups[1].Value;
            page = Text(site.PostBack(url, page, F(box, "on", "__EVENTARGUMENT", root), "ChooseUserWhite$tree"));
            // 丙, a root-only user, is moved from the left list to the right with the > button and
            // confirmed. This adds the one user that the ticked unit does not cover.
            page = Text(site.PostBack(url, page, F(box, "on", "ChooseUserWhite$lstLeftList", ids[3], "ChooseUserWhite$btnToRight", ">")));
            page = Text(site.PostBack(url, page, F(box, "on", "ChooseUserWhite$btnSave", "确定")));
            page = Text(site.PostBack(url, page, F(box, "on", "btnShow", "预览人员")));
            string grid = Regex.Match(page, "<table[^>]*id=\"gvUser\".*?</table>", RegexOptions.Singleline).Value;
            // The preview grid must list all three users: 甲 and 乙 through the unit, and 丙 through
            // the chooser.
            Assert.Equal(3, new[] { "甲", "乙", "丙" }.Count(n => grid.Contains(unit + n)));

            // The first postback link after 乙's name in the grid removes 乙. After saving and
            // reloading, 乙 is in lstBlackList, 丙 is in lstWhiteList, and the unit is still ticked.
            string remove = Regex.Match(grid, unit + "乙<.*?__doPostBack\\(&#39;([^&]+)&#39;", RegexOptions.Singleline).Groups[1].Value;
            page = Text(site.PostBack(url, page, F(box, "on"), remove));
            grid = Regex.Match(page, "<table[^>]*id=\"gvUser\".*?</table>", RegexOptions.Singleline).Value;
            Assert.DoesNotContain(unit + "乙", grid);
            Assert.Contains(unit + "甲", grid);
            Assert.Contains("保存成功", Text(site.PostBack(url, page, F(box, "on", "btnSave", "保存"))));

            page = site.GetText(url);
            Assert.Contains("name=\"" + box + "\" type=\"checkbox\" checked=\"checked\"", page);
            Assert.Contains("value=\"" + ids[3] + "\">" + unit + "丙<", Site.Select(page, "lstWhiteList"));
            Assert.Contains("value=\"" + ids[2] + "\">" + unit + "乙<", Site.Select(page, "lstBlackList"));
        }

        [Fact]
        public void RightsTickedPerModuleAreHeldByTheGroupsMembers()
        {
            string unit = "单位" + Tag();
            string[] ids = UnitWithUsers(unit);
            string group = "组" + Tag();
            string groupId = NewGroup(group);
            // Members are set directly with one entry "<bottom node id>;<unit id>". 甲 and 乙 belong
            // through the unit, while 丙, who is only in the root, does not.
            Site.Authority().MutiAddQueryCondition(new[] { Site.Authority().GetBottomNode().ID + ";" + ids[0] }, groupId);
            // The editor holds the three codes it will grant, plus the right to open the rights
            // page.
            Site site = Site.SignedIn("LMSUserGroupRightSEE", "LoginLogSEE", "AfficheSEE", "PlanSEE");
            string url = OpenFromLeft(site, group, "lbtnRight");
            Assert.Equal("Authority/UserGroupRight.aspx?GroupId=" + groupId, url);

            string page = site.GetText(url);
            Dictionary<string, string> boxes = RightBoxes(page);
            // In the module shown first, LoginLogSEE and AfficheSEE are ticked and saved. Then
            // ddlModule "2" is selected by a postback, and PlanSEE, found on that module's page,
            // is saved with ddlModule kept in the form.
            Assert.Contains("保存成功", Text(site.PostBack(url, page, F(boxes["LoginLogSEE"], "LoginLogSEE", boxes["AfficheSEE"], "AfficheSEE", "btnSave", "保存"))));
            page = Text(site.PostBack(url, page, F("ddlModule", "2"), "ddlModule"));
            Assert.Contains("保存成功", Text(site.PostBack(url, page, F("ddlModule", "2", RightBoxes(page)["PlanSEE"], "PlanSEE", "btnSave", "保存"))));

            // 甲 (ids[1]) ends up with all three codes across both modules, and 丙 (ids[3]) with
            // none.
            Assert.Equal(new[] { "AfficheSEE", "LoginLogSEE", "PlanSEE" }, Rights(ids[1]));
            Assert.Equal(new string[0], Rights(ids[3]));
            // On reload only the first module's boxes show, ticked in page order rather than
            // sorted; the pattern requires checked to come before value in each tag.
            string[] ticked = Regex.Matches(site.GetText(url), "<input[^>]*chkAction[^>]*checked=\"checked\"[^>]*value=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(new[] { "LoginLogSEE", "AfficheSEE" }, ticked);
        }

        [Fact]
        public void RightsTheEditorLacksAreNotGrantedAndABlackListedMemberHoldsNone()
        {
            string unit = "单位" + Tag();
            string[] ids = UnitWithUsers(unit);
            string groupId = NewGroup("组" + Tag()), editorGroupId = NewGroup("组" + Tag());
            // 甲 and 乙 join through the unit, and 乙 is also added with a "0;" entry. 丙 alone makes
            // up the editor's group, which is given only LoginLogSEE in the first module that
            // GetModuleListByPreId returns.
            Site.Authority().MutiAddQueryCondition(new[] { Site.Authority().GetBottomNode().ID + ";" + ids[0], "0;" + ids[2] }, groupId);
            Site.Authority().MutiAddQueryCondition(new[] { "1;" + ids[3] }, editorGroupId);
            Site.Authority().SaveGroupRight(editorGroupId, Site.Authority().GetModuleListByPreId("0", "0005")[0].ID, "LoginLogSEE");
            // The editor's rights cookie still lists AfficheSEE, as it does when the right was withdrawn after sign-in.
            Site site = Site.SignedInAs(ids[3], unit + "丙", unit + "丙", "LMSUserGroupRightSEE", "LoginLogSEE", "AfficheSEE");
            string url = "Authority/UserGroupRight.aspx?GroupId=" + groupId;
            string page = site.GetText(url);
            // The page goes by the editor's stored rights rather than the cookie, so the
            // AfficheSEE box is disabled.
            Assert.Matches("<input[^>]*disabled=\"disabled\"[^>]*value=\"AfficheSEE\"", page);
            Dictionary<string, string> boxes = RightBoxes(page);
            // AfficheSEE is posted anyway, yet 甲 receives only LoginLogSEE, and 乙, although in the
            // unit, receives nothing.
            Text(site.PostBack(url, page, F(boxes["LoginLogSEE"], "LoginLogSEE", boxes["AfficheSEE"], "AfficheSEE", "btnSave", "保存")));

            Assert.Equal(new[] { "LoginLogSEE" }, Rights(ids[1]));
            Assert.Equal(new string[0], Rights(ids[2]));
        }

        [Fact]
        public void EachPageWithoutItsRightCodeRedirectsToErrNoRight()
        {
            Site site = Site.SignedIn("LMSUserGroupSEE");
            // With only LMSUserGroupSEE, each of these pages answers 302 Found with a Location
            // ending in /Err_NoRight.aspx. UserGroupLFRM.aspx is left out because that right opens
            // it.
            foreach (string page in new[] { "Organization.aspx", "OrganizationFrame.aspx", "UserGroupFrame.aspx", "UserGroupAssign.aspx?GroupId=1", "UserGroupRight.aspx?GroupId=1", "OrganizationLeft.aspx" })
            {
                HttpResponseMessage r = site.Get("Authority/" + page);
                Assert.Equal(HttpStatusCode.Found, r.StatusCode);
                Assert.EndsWith("/Err_NoRight.aspx", r.Headers.Location.ToString());
            }
            // In the other direction, LMSOrgSEE alone does not open the group list.
            Assert.EndsWith("/Err_NoRight.aspx", Site.SignedIn("LMSOrgSEE").Get("Authority/UserGroupLFRM.aspx").Headers.Location.ToString());
        }
    }
}
