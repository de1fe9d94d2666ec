/*
 * Drives the knowledge pages over HTTP as a browser would, by chaining postbacks that each carry
 * the previous response's HTML, and checks the results both in the returned pages and directly in
 * the database. The private helpers make uniquely named users, categories and entries, then walk
 * each page's buttons and tree nodes in the order its forms need. The tests cover company and
 * personal categories, knowledge entries and their attachments, comments, publishing, the
 * question-to-knowledge transfer with its approval or refusal, and the right checks. Every test
 * creates its own rows, so the tests can share one database without clashing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using LMS.DAL;
using SMART_Authority.Model;
using Xunit;

namespace LMS.Tests
{
    /// <summary>The knowledge base (/Knowledge/): categories, company and personal knowledge, browsing, transfers.</summary>
    public class KnowledgeTests
    {
        /// <summary>
        /// Runs before any test in the class touches Site, so each request goes to the configured
        /// site.
        /// </summary>
        static KnowledgeTests() { Site.UseSiteConfig(); }

        /// <summary>
        /// Appends the first 8 hex digits of a new Guid to prefix, for example "类" becomes
        /// "类3f2a9c1b". Names therefore differ between runs, carry no regex metacharacters, and
        /// stay unique enough for the title lookups to find a single row.
        /// </summary>
        private static string Name(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        private static string Text(HttpResponseMessage r)
        {
            // Checks for status 200 before reading the body, so a postback the page rejects fails
            // at this point rather than later at a missing-text assertion.
            Site.Assert200(r, "Knowledge");
            return r.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Builds form fields from alternating name and value arguments: F("a", "1", "b", "2")
        /// gives {a: 1, b: 2}. A repeated name keeps its last value, and an odd number of arguments
        /// throws on the missing value.
        /// </summary>
        private static Dictionary<string, string> F(params string[] kv)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
            return d;
        }

        /// <summary>A new member of the root organisation, signed in with no right codes.</summary>
        private static Site Member(out User user)
        {
            string login = Name("知");
            // The password is stored through Common.SetMD5, and the string "1|1" is passed to
            // AddUser as given.
            Site.Authority().AddUser(new User { LoginName = login, UserCName = login, Sex = "M", Password = Common.SetMD5("111111") }, "1|1");
            // The new ID is found again by login name, and Single makes the helper fail if that
            // name matches no user or more than one.
            user = Site.Authority().GetUserByCon("", "", login).Single();
            return Site.SignedInAs(user.ID, login, login);
        }

        /// <summary>The tree node's postback argument ("sel|0_2") of the node named name.</summary>
        private static string Node(string html, string name)
        {
            // Matches the postback href, which ends in the HTML-encoded quote and parenthesis,
            // followed by an anchor whose text is exactly name, and captures the digits and
            // underscores of the node path. When no node matches, the result is just "sel|" with
            // an empty path.
            return "sel|" + Regex.Match(html, "sel\\|([0-9_]+)&#39;\\)\"[^>]*>" + name + "<").Groups[1].Value;
        }

        private static int Id(string table, string title)
        {
            // Expects exactly one row with this title, which the unique Name values provide. The
            // table name is joined into the SQL, so only constant table names are passed in.
            return Convert.ToInt32(SqlHelper.Scalar("SELECT ID FROM " + table + " WHERE Title=@t", SqlHelper.P("@t", title)));
        }

        /// <summary>Adds a company category through the category page: under the node named parent, or at the top.</summary>
        private static string AddClassE(Site admin, string name, string parent = null)
        {
            const string url = "Knowledge/KnowledgeClassManage_E.aspx";
            string page = admin.GetText(url);
            // When a parent is given, its tree node is selected first, so that btnAddSub adds the
            // new category below it rather than below whatever node was selected before.
            if (parent != null) page = Text(admin.PostBack(url, page, F("__EVENTARGUMENT", Node(page, parent)), "tree"));
            page = Text(admin.PostBack(url, page, F(parent == null ? "btnAddRoot" : "btnAddSub", "添加")));
            // Returns the page after saving, so callers can check for the success or
            // duplicate-name message.
            return Text(admin.PostBack(url, page, F("txtClassName", name, "btnSave", "保存")));
        }

        /// <summary>Adds a personal category through the member's category page.</summary>
        private static string AddClassP(Site member, string name)
        {
            const string url = "Knowledge/KnowledgeClassManage_P.aspx";
            // Opens the add form before filling it in, because the name box and save button only
            // appear after btnAdd.
            string page = Text(member.PostBack(url, member.GetText(url), F("btnAdd", "添加类别")));
            return Text(member.PostBack(url, page, F("txtClassName", name, "btnSave", "保存")));
        }

        /// <summary>Adds company knowledge through the management page, choosing the category in its picker; returns the page after saving.</summary>
        private static string AddKnowledgeE(Site admin, string className, string title, string keyword, string content)
        {
            const string url = "Knowledge/KnowledgeManage_E.aspx";
            string page = Text(admin.PostBack(url, admin.GetText(url), F("btnAdd", "添加知识")));
            // Opening the picker, choosing the node and confirming with btnSelectClass must all
            // happen before saving. Without a chosen category the page refuses to save, as
            // KnowledgeNeedsACategoryTitleAndContent shows.
            page = Text(admin.PostBack(url, page, F("btnSelectClas", "选择类别")));
            page = Text(admin.PostBack(url, page, F("__EVENTARGUMENT", Node(page, className)), "TreeView1"));
            page = Text(admin.PostBack(url, page, F("btnSelectClass", "确定")));
            return Text(admin.PostBack(url, page, F("txtName", title, "txtKeyWord", keyword, "txtDescription", content, "btnSave", "保存")));
        }

        /// <summary>Adds personal knowledge in the member's first category; returns the page after saving.</summary>
        private static string AddKnowledgeP(Site member, string title, bool publish)
        {
            const string url = "Knowledge/KnowledgeManage_P.aspx";
            string page = Text(member.PostBack(url, member.GetText(url), F("btnAdd", "添加知识")));
            // Takes the first option of the category drop-down, whether or not it carries
            // selected. With the one category that the callers create, that is the member's
            // category.
            string classId = Regex.Match(page, "<option (?:selected=\"selected\" )?value=\"(\\d+)\"").Groups[1].Value;
            return Text(member.PostBack(url, page, F("ddlClass", classId, "txtName", title, "txtKeyWord", "", "rblPublish", publish ? "1" : "0",
                "txtDescription", title + "的内容", "btnSave", "保存")));
        }

        [Fact]
        public void CompanyCategoriesAreAddedNestedRenamedAndDeleted()
        {
            Site admin = Site.SignedIn("KnowledgeClassManage_ESEE");
            string top = Name("专业"), sub = Name("分支"), renamed = Name("改名");
            AddClassE(admin, top);
            Assert.Contains("添加成功", AddClassE(admin, sub, top));
            // Reads the new top category's ID so the sub category's ParentID can be compared with
            // it, which shows the sub was stored below top.
            int topId = Convert.ToInt32(SqlHelper.Scalar("SELECT ID FROM KnowledgeClass_E WHERE ClassName=@n", SqlHelper.P("@n", top)));
            Assert.Equal(topId, Convert.ToInt32(SqlHelper.Scalar("SELECT ParentID FROM KnowledgeClass_E WHERE ClassName=@n", SqlHelper.P("@n", sub))));

            const string url = "Knowledge/KnowledgeClassManage_E.aspx";
            string page = admin.GetText(url);
            page = Text(admin.PostBack(url, page, F("__EVENTARGUMENT", Node(page, sub)), "tree"));
            page = Text(admin.PostBack(url, page, F("btnModifyName", "修改名称")));
            Assert.Contains("修改成功", Text(admin.PostBack(url, page, F("txtClassName", renamed, "btnSave", "保存"))));

            // Loads the page fresh, so the tree shows the renamed node and its postback path.
            page = admin.GetText(url);
            Assert.Contains(">" + renamed + "<", page);
            page = Text(admin.PostBack(url, page, F("__EVENTARGUMENT", Node(page, renamed)), "tree"));
            page = Text(admin.PostBack(url, page, F("btnDel", "删除类别")));
            Assert.Contains("删除成功", page);
            // After the delete, the name must be gone from the whole tree page, not only from the
            // postback response.
            Assert.DoesNotContain(renamed, admin.GetText(url));
        }

        [Fact]
        public void PersonalCategoriesAreAddedRenamedAndDeletedForTheirOwnerOnly()
        {
            User owner, other;
            Site a = Member(out owner), b = Member(out other);
            string name = Name("笔记"), renamed = Name("改名");
            AddClassP(a, name);
            const string url = "Knowledge/KnowledgeClassManage_P.aspx";
            string page = a.GetText(url);
            Assert.Contains(">" + name + "<", page);
            // The second member's category page must not show the first member's category.
            Assert.DoesNotContain(name, b.GetText(url));

            // Row 0 is the owner's only category. Edit$0 turns that row into an edit row that
            // holds a text box.
            page = Text(a.PostBack(url, page, F("__EVENTARGUMENT", "Edit$0"), "gridView"));
            // The edit box's name is generated inside the grid, so it is read from the page rather
            // than written out in the test.
            string box = Regex.Match(page, "name=\"(gridView\\$[^\"]*txtEditClassName)\"").Groups[1].Value;
            page = Text(a.PostBack(url, page, F(box, renamed, "__EVENTARGUMENT", "Update$0"), "gridView"));
            Assert.Contains(">" + renamed + "<", page);

            page = Text(a.PostBack(url, page, F("__EVENTARGUMENT", "Delete$0"), "gridView"));
            Assert.DoesNotContain(renamed, page);
            // Counting by UserID shows the delete removed the owner's row from the database, not
            // just from the grid.
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM KnowledgeClass_P WHERE UserID=@u", SqlHelper.P("@u", owner.ID)));
        }

        [Fact]
        public void CompanyKnowledgeIsAddedWithAttachmentsEditedListedByCategoryAndDeleted()
        {
            Site admin = Site.SignedIn("KnowledgeClassManage_ESEE", "KnowledgeManage_ESEE");
            string cls = Name("类"), title = Name("制度"), renamed = Name("新制度");
            AddClassE(admin, cls);
            // The confirmation layer is rendered with display:block only once the save has gone
            // through.
            Assert.Contains("id=\"LayerOKConfirm\" style=\"display:block;\"", AddKnowledgeE(admin, cls, title, "规章", "第一条"));
            int id = Id("Knowledge_E", title);

            // the multi-file uploader posts each file to the upload endpoint as id$type=1
            MultipartFormDataContent form = new MultipartFormDataContent();
            form.Add(new StringContent("/Upload/KnowledgeAdjunct"), "folder");
            form.Add(new ByteArrayContent(Encoding.UTF8.GetBytes("附件内容")), "FileData", "rules.txt");
            // The file goes through a separate HttpClient straight to Site.Url, and the endpoint
            // must answer with the body "1".
            using (HttpClient http = new HttpClient())
                Assert.Equal("1", http.PostAsync(Site.Url + "js/JQueryUpload/UploadKnowledge.aspx?id=" + id + "$type=1", form).Result.Content.ReadAsStringAsync().Result);

            const string url = "Knowledge/KnowledgeManage_E.aspx";
            string page = admin.GetText(url);
            // Selecting the category node filters the list to that category, so the new title must
            // appear in it.
            page = Text(admin.PostBack(url, page, F("__EVENTARGUMENT", Node(page, cls)), "tree"));
            Assert.Contains(">" + title + "<", page);
            // Edit$0 opens the first listed entry, which is the only entry in the new category.
            page = Text(admin.PostBack(url, page, F("__EVENTARGUMENT", "Edit$0"), "gvKnowledge"));
            Assert.Contains(">rules.txt<", page);
            string address = SqlHelper.Scalar("SELECT Address FROM Attachment WHERE KnowledgeID=@k AND Type=1", SqlHelper.P("@k", id)).ToString();
            // The stored Address is resolved under web/Upload/KnowledgeAdjunct, found by going
            // five directories up from the test binaries, to show the upload was written to disk.
            Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../web/Upload/KnowledgeAdjunct", address)));
            // The attachment grid sits inside the KnowledgeAttachment control, so its postback
            // target carries that prefix.
            page = Text(admin.PostBack(url, page, F("__EVENTARGUMENT", "Delete$0"), "KnowledgeAttachment$gvAttachment"));
            Assert.DoesNotContain(">rules.txt<", page);

            page = Text(admin.PostBack(url, page, F("txtName", renamed, "txtKeyWord", "规章", "txtDescription", "第二条", "btnSave", "保存")));
            Assert.Contains("更新成功", page);
            page = Text(admin.PostBack(url, page, F("btnReturn", "返回列表")));
            Assert.Contains(">" + renamed + "<", page);
            // Searches on the Title field for the new name. This leaves the renamed entry as the
            // only row, so the first row's checkbox below selects it.
            page = Text(admin.PostBack(url, page, F("ddlFieldName", "Title", "txtFieldValue", renamed, "btnSearch", "查询")));
            Assert.Contains(">" + renamed + "<", page);

            // The first data row of the grid is ctl02.
            string row = Regex.Match(page, "name=\"(gvKnowledge\\$ctl02\\$chkSel)\"").Groups[1].Value;
            page = Text(admin.PostBack(url, page, F(row, "on", "btnBatchDel", "删除所选")));
            Assert.DoesNotContain(">" + renamed + "<", page);
            // The batch delete must remove the row from Knowledge_E, not only hide it from the
            // list.
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM Knowledge_E WHERE ID=@id", SqlHelper.P("@id", id)));
        }

        [Fact]
        public void PersonalKnowledgeIsEditedAndOthersSeeItOnlyWhenPublished()
        {
            User owner, other;
            Site a = Member(out owner), b = Member(out other);
            AddClassP(a, Name("笔记"));
            string title = Name("心得");
            // Saved unpublished (rblPublish 0).
            Assert.Contains("新增成功", AddKnowledgeP(a, title, false));
            string others = "Knowledge/PersonalKnowledgeList.aspx?userid=" + owner.ID;
            // PersonalKnowledgeList filtered by the owner's userid shows another member nothing
            // while the entry is unpublished, yet shows the owner the entry.
            Assert.DoesNotContain(title, b.GetText(others));
            Assert.Contains(">" + title + "<", a.GetText(others));

            const string url = "Knowledge/KnowledgeManage_P.aspx";
            string page = a.GetText(url);
            Assert.Contains(">" + title + "<", page);
            page = Text(a.PostBack(url, page, F("__EVENTARGUMENT", "Edit$0"), "gvKnowledge"));
            // In edit mode the selected option is the entry's current category. Posting it back
            // keeps the category unchanged while the publish flag is switched to 1.
            string classId = Regex.Match(page, "<option selected=\"selected\" value=\"(\\d+)\"").Groups[1].Value;
            page = Text(a.PostBack(url, page, F("ddlClass", classId, "txtName", title, "txtKeyWord", "经验", "rblPublish", "1", "txtDescription", "改过的内容", "btnSave", "保存")));
            Assert.Contains("更新成功", page);
            // Once published, the same list shows the entry to the other member as well.
            Assert.Contains(">" + title + "<", b.GetText(others));
            Assert.Contains(">是<", a.GetText(url));
        }

        [Fact]
        public void KnowledgeIsBrowsedByCategoryCommentedCountedAndShownOnTheAuthorsPage()
        {
            Site admin = Site.SignedIn("KnowledgeClassManage_ESEE", "KnowledgeManage_ESEE");
            string cls = Name("类"), title = Name("手册");
            AddClassE(admin, cls);
            AddKnowledgeE(admin, cls, title, "", "手册内容");
            int id = Id("Knowledge_E", title);

            User reader;
            Site r = Member(out reader);
            const string list = "Knowledge/KnowledgeList.aspx";
            string page = r.GetText(list);
            // The tree node and rblStatus are posted together, so the list is filtered by both the
            // category and that status value.
            page = Text(r.PostBack(list, page, F("__EVENTARGUMENT", Node(page, cls), "rblStatus", "1"), "tree"));
            // The link to the entry carries type=1 and source=kl, and the test opens exactly that
            // URL next.
            Assert.Contains("KnowledgeInfo.aspx?id=" + id + "&amp;type=1&amp;source=kl", page);

            string info = "Knowledge/KnowledgeInfo.aspx?id=" + id + "&type=1&source=kl";
            page = r.GetText(info);
            Assert.Contains("手册内容", page);
            // The code is read after the info page has been loaded and before the comment is
            // posted, as the comment form requires a matching code.
            string code = r.ReadVerifyCode();
            page = Text(r.PostBack(info, page, F("txtContent", "写得清楚", "tbxCode", code, "btnSubmit", "提交")));
            Assert.Contains("写得清楚", page);
            Assert.Contains("lblClickRate\">1<", r.GetText(info));

            User author;
            Site a = Member(out author);
            AddClassP(a, Name("笔记"));
            string mine = Name("心得");
            AddKnowledgeP(a, mine, true);
            // A points row with the value 7 is inserted directly, so the author's page has a known
            // score to show.
            SqlHelper.Execute("INSERT INTO Points (UserID, UserName, Point) VALUES (@u, @n, 7)", SqlHelper.P("@u", author.ID), SqlHelper.P("@n", author.UserCName));
            // The user name is escaped because it is Chinese text placed in a query string.
            page = r.GetText("Knowledge/PersonalInfo.aspx?userid=" + author.ID + "&username=" + Uri.EscapeDataString(author.UserCName));
            Assert.Contains(">" + mine + "<", page);
            Assert.Contains("lblPoint\">7<", page);
            // The author's page counts one personal entry, the published one added just above.
            Assert.Contains("个人知识：1<", page);
        }

        [Fact]
        public void ASolvedQuestionBecomesPersonalKnowledgeAndTheAdministratorTakesItIntoTheCompanys()
        {
            User asker;
            Site a = Member(out asker);
            string cls = Name("笔记"), title = Name("如何报销");
            AddClassP(a, cls);
            // The question is inserted already ended (IsEnd 1) with two answers. Only the one
            // marked IsBestAnswer should be shown on the transfer page.
            int q = SqlHelper.Insert("INSERT INTO Questions (ClassID, Title, Content, UserID, UserName, IsEnd) VALUES (1, @t, '问题内容', @u, @n, 1)",
                SqlHelper.P("@t", title), SqlHelper.P("@u", asker.ID), SqlHelper.P("@n", asker.UserCName));
            SqlHelper.Execute("INSERT INTO Answers (QuestionID, UserID, UserName, Content, IsBestAnswer) VALUES (@q, '1', '张三', '先填报销单', 1)", SqlHelper.P("@q", q));
            SqlHelper.Execute("INSERT INTO Answers (QuestionID, UserID, UserName, Content) VALUES (@q, '1', '张三', '没被采纳')", SqlHelper.P("@q", q));

            string url = "Knowledge/KnowledgeTransfer_P.aspx?id=" + q + "&source=qm";
            string page = a.GetText(url);
            Assert.Contains("先填报销单", page);
            Assert.DoesNotContain("没被采纳", page);
            page = Text(a.PostBack(url, page, F("btnSelectClas", "选择类别")));
            page = Text(a.PostBack(url, page, F("__EVENTARGUMENT", Node(page, cls)), "TreeView1"));
            page = Text(a.PostBack(url, page, F("btnSelectClass", "确定")));
            // The save response is kept unread because it is a redirect, and the test checks its
            // Location.
            HttpResponseMessage saved = a.PostBack(url, page, F("txtName", title, "txtDescription", "先填报销单", "btnSave", "保存"));
            Assert.Equal("/Knowledge/QuestionInfo.aspx?id=" + q + "&source=qm", saved.Headers.Location.OriginalString);
            // Saving marks the question with IsTransfer 1 and creates a personal entry with the
            // question's title.
            Assert.Equal(1, Convert.ToInt32(SqlHelper.Scalar("SELECT IsTransfer FROM Questions WHERE ID=@q", SqlHelper.P("@q", q))));
            int k = Id("Knowledge_P", title);

            string info = "Knowledge/KnowledgeInfo.aspx?id=" + k + "&type=2&source=km";
            // The author's own entry, opened as type=2, offers the button that applies to turn the
            // entry into company knowledge.
            Assert.Contains("提交申请成功", Text(a.PostBack(info, a.GetText(info), F("btnTransfer", "申请转为企业知识"))));

            Site admin = Site.SignedIn("KnowledgeClassManage_ESEE", "KnowledgeTransfer_ESEE");
            string company = Name("类");
            AddClassE(admin, company);
            const string transfer = "Knowledge/KnowledgeTransfer_E.aspx";
            page = admin.GetText(transfer);
            // Collects the titles of the type=2 links in list order. IndexOf gives this entry's
            // row number for the grid commands, or -1 when the entry is not listed, which the next
            // assertion rules out.
            int row = Regex.Matches(page, "type=2' target=\"_blank\">([^<]*)<").Cast<Match>().Select(m => m.Groups[1].Value).ToList().IndexOf(title);
            Assert.True(row >= 0);
            // Every postback repeats list=rbtnApply, which keeps the page on the list of
            // applications so that the row numbers and buttons stay the same.
            page = Text(admin.PostBack(transfer, page, F("list", "rbtnApply", "__EVENTARGUMENT", "Edit$" + row), "gvKnowledge"));
            page = Text(admin.PostBack(transfer, page, F("list", "rbtnApply", "btnSelectClas", "选择类别")));
            page = Text(admin.PostBack(transfer, page, F("list", "rbtnApply", "__EVENTARGUMENT", Node(page, company)), "TreeView1"));
            page = Text(admin.PostBack(transfer, page, F("list", "rbtnApply", "btnSelectClass", "确定")));
            // Approving removes the application from the list.
            page = Text(admin.PostBack(transfer, page, F("list", "rbtnApply", "txtName", title, "txtDescription", "先填报销单", "btnSave", "同意转为企业知识")));
            Assert.DoesNotContain(">" + title + "<", page);

            // The company entry keeps the asker's ID as its UserID.
            Assert.Equal(asker.ID, SqlHelper.Scalar("SELECT UserID FROM Knowledge_E WHERE Title=@t", SqlHelper.P("@t", title)).ToString());
            Assert.Contains(">同意<", a.GetText("Knowledge/KnowledgeManage_P.aspx"));
            // The asker's own page must show 5 points after the approval.
            Assert.Contains("lblPoint\">5<", a.GetText("Knowledge/PersonalInfo.aspx"));
        }

        [Fact]
        public void CategoriesRefuseRepeatedNamesAndDeletingWhatStillHoldsSomething()
        {
            Site admin = Site.SignedIn("KnowledgeClassManage_ESEE", "KnowledgeManage_ESEE");
            string top = Name("专业"), leaf = Name("分支");
            AddClassE(admin, top);
            // Adding a second top category with the same name returns the duplicate-name message.
            Assert.Contains("类别名称重复", AddClassE(admin, top));
            AddClassE(admin, leaf, top);
            const string url = "Knowledge/KnowledgeClassManage_E.aspx";
            string page = admin.GetText(url);
            page = Text(admin.PostBack(url, page, F("__EVENTARGUMENT", Node(page, top)), "tree"));
            // A category with a sub category cannot be deleted.
            Assert.Contains("请先删除子类别", Text(admin.PostBack(url, page, F("btnDel", "删除类别"))));
            AddKnowledgeE(admin, leaf, Name("知识"), "", "内容");
            page = admin.GetText(url);
            page = Text(admin.PostBack(url, page, F("__EVENTARGUMENT", Node(page, leaf)), "tree"));
            // A leaf category that holds knowledge cannot be deleted either, and the page answers
            // with its message about the information below the category.
            Assert.Contains("类别的下的所有信息", Text(admin.PostBack(url, page, F("btnDel", "删除类别"))));

            User owner, other;
            Site a = Member(out owner), b = Member(out other);
            string name = Name("笔记");
            AddClassP(a, name);
            Assert.Contains("类别名称重复", AddClassP(a, name));
            AddClassP(b, name);
            // The duplicate check applies per owner, so two members may each have a category with
            // the same name, giving two rows.
            Assert.Equal(2, SqlHelper.Count("SELECT COUNT(*) FROM KnowledgeClass_P WHERE ClassName=@n", SqlHelper.P("@n", name)));
            AddKnowledgeP(a, Name("心得"), false);
            page = a.GetText("Knowledge/KnowledgeClassManage_P.aspx");
            // Once a personal category holds knowledge, its row shows the warning that it cannot
            // be deleted, and the Delete command is still refused.
            Assert.Contains("该类别下有知识信息，不能删除", page);
            Assert.Contains("类别的下的所有信息", Text(a.PostBack("Knowledge/KnowledgeClassManage_P.aspx", page, F("__EVENTARGUMENT", "Delete$0"), "gridView")));
        }

        [Fact]
        public void KnowledgeNeedsACategoryTitleAndContent()
        {
            Site admin = Site.SignedIn("KnowledgeManage_ESEE");
            const string url = "Knowledge/KnowledgeManage_E.aspx";
            string page = Text(admin.PostBack(url, admin.GetText(url), F("btnAdd", "添加知识")));
            // Title and content are filled in but no category is chosen, so the save is refused
            // with the choose-category message.
            Assert.Contains("请选择类别名称", Text(admin.PostBack(url, page, F("txtName", "标题", "txtDescription", "内容", "btnSave", "保存"))));

            User member;
            Site m = Member(out member);
            const string mine = "Knowledge/KnowledgeManage_P.aspx";
            // A member with no personal category cannot even open the add form.
            Assert.Contains("请先添加个人分类", Text(m.PostBack(mine, m.GetText(mine), F("btnAdd", "添加知识"))));
            AddClassP(m, Name("笔记"));
            page = Text(m.PostBack(mine, m.GetText(mine), F("btnAdd", "添加知识")));
            // Content of a single space counts as empty.
            Assert.Contains("请输入内容", Text(m.PostBack(mine, page, F("txtName", "只有标题", "rblPublish", "1", "txtDescription", " ", "btnSave", "保存"))));
            // Neither refused save stored anything for this member.
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM Knowledge_P WHERE UserID=@u", SqlHelper.P("@u", member.ID)));
        }

        [Fact]
        public void CommentsNeedTheVerifyCodeAndOnlyTheAuthorReplies()
        {
            User author, reader;
            Site a = Member(out author), r = Member(out reader);
            AddClassP(a, Name("笔记"));
            string title = Name("心得");
            AddKnowledgeP(a, title, true);
            string info = "Knowledge/KnowledgeInfo.aspx?id=" + Id("Knowledge_P", title) + "&type=2";

            string page = r.GetText(info);
            string code = r.ReadVerifyCode();
            // The wrong code is the real code plus one, wrapped to four digits. For example 9999
            // becomes 0000 and 0420 becomes 0421, so it never equals the real code.
            Assert.Contains("验证码填写错误", Text(r.PostBack(info, page, F("txtContent", "错码评论", "tbxCode", ((int.Parse(code) + 1) % 10000).ToString("0000"), "btnSubmit", "提交"))));
            page = r.GetText(info);
            // After the refused comment the page is loaded again and its new code read, rather
            // than reusing the earlier code.
            code = r.ReadVerifyCode();
            page = Text(r.PostBack(info, page, F("txtContent", "好文章", "tbxCode", code, "btnSubmit", "提交")));
            Assert.Contains("好文章", page);
            Assert.DoesNotContain("错码评论", page);
            // A reader who is not the author is shown no reply link.
            Assert.DoesNotContain(">回复<", page);

            page = a.GetText(info);
            // Captures the __doPostBack target of the link labelled as reply, whose event argument
            // is empty.
            string reply = Regex.Match(page, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">回复<").Groups[1].Value;
            // Posts with no form fields to that target, which puts the author's reply form on the
            // page. A new code is then read for it.
            page = Text(a.PostBack(info, page, F(), reply));
            code = a.ReadVerifyCode();
            page = Text(a.PostBack(info, page, F("txtContent", "谢谢", "tbxCode", code, "btnSubmit", "提交")));
            // After the reply is submitted, its text shows in an input value attribute, and the
            // reply link is no longer offered.
            Assert.Contains("value=\"谢谢\"", page);
            Assert.DoesNotContain(">回复<", page);
        }

        [Fact]
        public void ARefusedTransferCanBeAppliedForAgain()
        {
            User author;
            Site a = Member(out author);
            AddClassP(a, Name("笔记"));
            string title = Name("心得");
            AddKnowledgeP(a, title, true);
            int k = Id("Knowledge_P", title);
            string info = "Knowledge/KnowledgeInfo.aspx?id=" + k + "&type=2";
            a.PostBack(info, a.GetText(info), F("btnTransfer", "申请转为企业知识"));
            // While an application is pending, the info page no longer offers the transfer button.
            Assert.DoesNotContain("btnTransfer", a.GetText(info));

            Site admin = Site.SignedIn("KnowledgeTransfer_ESEE");
            const string transfer = "Knowledge/KnowledgeTransfer_E.aspx";
            string page = admin.GetText(transfer);
            int row = Regex.Matches(page, "type=2' target=\"_blank\">([^<]*)<").Cast<Match>().Select(m => m.Groups[1].Value).ToList().IndexOf(title);
            page = Text(admin.PostBack(transfer, page, F("list", "rbtnApply", "__EVENTARGUMENT", "Edit$" + row), "gvKnowledge"));
            // Refusing goes through btnNotOK on the opened application, which removes it from the
            // list.
            page = Text(admin.PostBack(transfer, page, F("list", "rbtnApply", "btnNotOK", "不同意")));
            Assert.DoesNotContain(">" + title + "<", page);

            Assert.Contains(">不同意<", a.GetText("Knowledge/KnowledgeManage_P.aspx"));
            // After a refusal, the author's list shows the refusal, the button is offered again,
            // and no company entry was made.
            Assert.Contains("btnTransfer", a.GetText(info));
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM Knowledge_E WHERE Title=@t", SqlHelper.P("@t", title)));

            // Applied for again, it is deleted from the list by its row's link; another, ticked, by 删除.
            a.PostBack(info, a.GetText(info), F("btnTransfer", "申请转为企业知识"));
            string other = Name("心得");
            AddKnowledgeP(a, other, true);
            string otherInfo = "Knowledge/KnowledgeInfo.aspx?id=" + Id("Knowledge_P", other) + "&type=2";
            a.PostBack(otherInfo, a.GetText(otherInfo), F("btnTransfer", "申请转为企业知识"));
            // The company row count is taken before both deletes, so the final check shows that
            // neither delete path created company knowledge.
            int company = SqlHelper.Count("SELECT COUNT(*) FROM Knowledge_E");
            page = admin.GetText(transfer);
            List<string> titles = Regex.Matches(page, "type=2' target=\"_blank\">([^<]*)<").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            // The row link's Delete command is given the row found by title, because the order of
            // other pending applications in the shared database cannot be known.
            page = Text(admin.PostBack(transfer, page, F("list", "rbtnApply", "__EVENTARGUMENT", "Delete$" + titles.IndexOf(title)), "gvKnowledge"));
            Assert.DoesNotContain(">" + title + "<", page);
            titles = Regex.Matches(page, "type=2' target=\"_blank\">([^<]*)<").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            // The checkbox name is built from the row number, with the first data row at ctl02.
            // Row 0 gives gvKnowledge$ctl02$chkSel and row 11 gives ctl13.
            page = Text(admin.PostBack(transfer, page, F("list", "rbtnApply", "gvKnowledge$ctl" + (titles.IndexOf(other) + 2).ToString("00") + "$chkSel", "on", "btnDel", "删除")));
            Assert.DoesNotContain(">" + other + "<", page);
            // Both delete paths remove the personal entries themselves, not only the applications.
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM Knowledge_P WHERE Title IN (@t, @o)", SqlHelper.P("@t", title), SqlHelper.P("@o", other)));
            Assert.Equal(company, SqlHelper.Count("SELECT COUNT(*) FROM Knowledge_E"));
        }

        [Fact]
        public void CompanyKnowledgePagesNeedTheirRights()
        {
            // A signed-in user with no right codes.
            Site none = Site.SignedIn();
            foreach (string page in new[] { "KnowledgeClassManage_E", "KnowledgeManage_E", "KnowledgeTransfer_E" })
            {
                HttpResponseMessage r = none.Get("Knowledge/" + page + ".aspx");
                // Reads the Location of the redirect response, so the request must come back
                // without the redirect being followed.
                Assert.Contains("Err_NoRight.aspx", r.Headers.Location.OriginalString);
            }
        }
    }
}
