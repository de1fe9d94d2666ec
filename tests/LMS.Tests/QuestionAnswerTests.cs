/*
 * Drives the knowledge question-and-answer pages through signed-in web sessions, then checks both
 * the returned HTML and the database rows. Helpers create fresh members and categories with random
 * suffixes so tests do not collide, and they pick control names and postback arguments out of the
 * HTML with regular expressions. A WebForms postback must replay the page it came from, so every
 * step passes its returned page text into the next PostBack call. A typical test has one member
 * ask through Ask and other members reply through Answer. The asker then uses AnswerLink targets
 * to mark answers, and the test checks points, messages and reports in the tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using LMS.DAL;
using SMART_Authority.Model;
using Xunit;

namespace LMS.Tests
{
    /// <summary>Questions and answers, points grades and the two knowledge reports (/Knowledge/).</summary>
    public class QuestionAnswerTests
    {
        /// <summary>
        /// The static constructor runs once, before any test in the class, so the site
        /// configuration is in place before the first Site call.
        /// </summary>
        static QuestionAnswerTests() { Site.UseSiteConfig(); }

        /// <summary>
        /// Appends the first 8 hex digits of a new GUID. The "N" format has no hyphens, so
        /// Name("类") gives something like "类3f2a9c1b", which is unique enough for lookups by name.
        /// </summary>
        private static string Name(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        private static string Text(HttpResponseMessage r)
        {
            // Asserts a 200 response before reading the body, so a failing page stops the test
            // here rather than at a later content check; the body is read synchronously through
            // Result.
            Site.Assert200(r, "Knowledge");
            return r.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Builds form fields from alternating keys and values, so F("a", "1", "b", "2") gives {a:
        /// 1, b: 2}. A repeated key keeps its last value, and an odd count throws
        /// IndexOutOfRangeException on the last key.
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
            string login = Name("问");
            Site.Authority().AddUser(new User { LoginName = login, UserCName = login, Sex = "M", Password = Common.SetMD5("111111") }, "1|1");
            // Reads the user back by login name; Single fails the test unless exactly one row
            // matches, which the random login name ensures.
            user = Site.Authority().GetUserByCon("", "", login).Single();
            return Site.SignedInAs(user.ID, login, login);
        }

        /// <summary>A new company knowledge category (a leaf under the top level); returns its name.</summary>
        private static string NewClass()
        {
            string name = Name("类");
            // Inserts the category directly in SQL, so no category page or right code is needed.
            SqlHelper.Execute("INSERT INTO KnowledgeClass_E (ParentID, ClassName) VALUES (-1, @n)", SqlHelper.P("@n", name));
            return name;
        }

        /// <summary>Selects the tree node showing text (a postback on the tree); returns the new page.</summary>
        private static string Select(Site site, string url, string page, string tree, string text)
        {
            // Tree nodes render as links whose HTML-escaped javascript postback argument is "sel|"
            // followed by digits and underscores, followed by the node text. The regex captures
            // that argument for the node whose text matches, and Regex.Escape keeps any special
            // characters in the text literal.
            string arg = Regex.Match(page, tree + "&#39;,&#39;(sel\\|[0-9_]+)&#39;\\)\"[^>]*>" + Regex.Escape(text) + "<").Groups[1].Value;
            // An empty capture means no node showed the text; failing here gives a clearer message
            // than a later postback would.
            Assert.NotEqual("", arg);
            return Text(site.PostBack(url, page, F("__EVENTARGUMENT", arg), tree));
        }

        /// <summary>Asks a question on "my questions" as a person would; returns its id.</summary>
        private static int Ask(Site site, string className, string title)
        {
            // Asking is a chain of postbacks: open the add form, open the category picker, select
            // the node, confirm it, then fill in title and description and save. Each step needs
            // the page returned by the one before.
            const string url = "Knowledge/QuestionsManage.aspx";
            string page = site.GetText(url);
            page = Text(site.PostBack(url, page, F("btnAdd", "我要提问")));
            page = Text(site.PostBack(url, page, F("btnSelectClas", "选择类别")));
            page = Select(site, url, page, "TreeView1", className);
            page = Text(site.PostBack(url, page, F("btnSelectClass", "确定")));
            page = Text(site.PostBack(url, page, F("txtName", title, "txtDescription", "内容" + title, "btnSave", "保存")));
            // After saving, the list shows the new title as a link.
            Assert.Contains(">" + title + "</a>", page);
            // Looks the id up by title, which is unique because of Name.
            return Convert.ToInt32(SqlHelper.Scalar("SELECT ID FROM Questions WHERE Title=@t", SqlHelper.P("@t", title)));
        }

        /// <summary>Answers question id on its page with the captcha read from the image (or the given code).</summary>
        private static string Answer(Site site, int id, string content, string code = null)
        {
            string url = "Knowledge/QuestionInfo.aspx?id=" + id;
            string page = site.GetText(url);
            // Without a given code, the captcha is read from the same session, so it matches what
            // that session's answer form expects.
            code = code ?? site.ReadVerifyCode();
            return Text(site.PostBack(url, page, F("txtContent", content, "tbxCode", code, "btnSubmit", "提交回答")));
        }

        /// <summary>The postback target of the answer's link (commandText) in the answer list.</summary>
        private static string AnswerLink(string page, string content, string commandText)
        {
            // Splits the page into table cells; Singleline lets .*? cross line breaks. Single
            // fails if the answer text appears in no cell or in several.
            string item = Regex.Matches(page, "<td>.*?</td>", RegexOptions.Singleline).Cast<Match>().Single(m => m.Value.Contains(">" + content + "<")).Value;
            // Captures the control id inside __doPostBack('id','') whose link text is commandText;
            // the result is empty when the cell has no such link.
            return Regex.Match(item, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">" + commandText + "<").Groups[1].Value;
        }

        private static int PointsOf(string userId)
        {
            // IFNULL turns the SUM of a member with no point rows into 0 instead of NULL.
            return SqlHelper.Count("SELECT IFNULL(SUM(Point), 0) FROM Points WHERE UserID=@u", SqlHelper.P("@u", userId));
        }

        [Fact]
        public void AQuestionIsAskedEditedAndDeletedOnMyQuestions()
        {
            User asker;
            Site site = Member(out asker);
            string cls = NewClass(), title = Name("问题");
            int id = Ask(site, cls, title);
            // Joins to the category table to prove the question was stored under the category
            // picked in the tree.
            Assert.Equal(cls, SqlHelper.Scalar("SELECT c.ClassName FROM Questions q JOIN KnowledgeClass_E c ON c.ID=q.ClassID WHERE q.ID=@id", SqlHelper.P("@id", id)));

            const string url = "Knowledge/QuestionsManage.aspx";
            string page = site.GetText(url);
            // "Edit$0" targets the first grid row, which is this question because the new member
            // has asked nothing else.
            page = Text(site.PostBack(url, page, F("__EVENTARGUMENT", "Edit$0"), "gvQuestion"));
            page = Text(site.PostBack(url, page, F("txtName", title + "改", "txtDescription", "新内容", "btnSave", "保存")));
            Assert.Contains("更新成功", page);
            Assert.Equal(title + "改", SqlHelper.Scalar("SELECT Title FROM Questions WHERE ID=@id", SqlHelper.P("@id", id)));

            // Fetches a fresh page before deleting, so the postback carries the list's current
            // state rather than the edit form's.
            page = Text(site.PostBack(url, site.GetText(url), F("__EVENTARGUMENT", "Delete$0"), "gvQuestion"));
            Assert.DoesNotContain(title, page);
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM Questions WHERE ID=@id", SqlHelper.P("@id", id)));
        }

        [Fact]
        public void AnAnswerNotifiesTheAskerWhoPicksTheBestAndAnAcceptedAnswerForPoints()
        {
            User asker, first, second;
            Site a = Member(out asker), b = Member(out first), c = Member(out second);
            string title = Name("问题");
            int id = Ask(a, NewClass(), title);

            Assert.Contains("回答一" + title, Answer(b, id, "回答一" + title));
            Answer(c, id, "回答二" + title);
            // Each of the two answers leaves one unread message (ReadState=0) for the asker, with
            // Comefrom=3 and URL2 holding the question id as text.
            Assert.Equal(2, SqlHelper.Count("SELECT COUNT(*) FROM SMessage WHERE Comefrom=3 AND ReadState=0 AND RecID=@u AND URL2=@q", SqlHelper.P("@u", asker.ID), SqlHelper.P("@q", id.ToString())));

            string url = "Knowledge/QuestionInfo.aspx?id=" + id;
            string page = a.GetText(url);
            // A postback on the lkbQuestionsAttatch link with no extra fields opens the supplement
            // form.
            page = Text(a.PostBack(url, page, F(), "lkbQuestionsAttatch"));
            page = Text(a.PostBack(url, page, F("txtContentQA", "补充" + title, "btnOK", "确定")));
            Assert.Contains("问题补充：补充" + title, page);

            // The asker marks the first answer as best, then accepts the second one. The best
            // answer earns its author 2 points and the accepted one earns 1. IsEnd=1 shows the
            // question closed.
            page = Text(a.PostBack(url, page, F(), AnswerLink(page, "回答一" + title, "设为最佳答案")));
            Assert.Contains("最佳答案设置成功", page);
            page = Text(a.PostBack(url, page, F(), AnswerLink(page, "回答二" + title, "采纳")));
            Assert.Equal(2, PointsOf(first.ID));
            Assert.Equal(1, PointsOf(second.ID));
            Assert.Equal(1, Convert.ToInt32(SqlHelper.Scalar("SELECT IsEnd FROM Questions WHERE ID=@id", SqlHelper.P("@id", id))));

            // Another member now sees the question as solved, with the best answer in its own
            // block and an accepted-answers section.
            page = b.GetText(url);
            Assert.Contains("已解决", page);
            Assert.Matches("最佳答案</h4>\\s*<div><span id=\"lblBestAnswer\">回答一" + title, page);
            Assert.Contains("采纳的答案", page);
        }

        [Fact]
        public void AWrongCaptchaRefusesAnAnswerAndTheAskerCannotAnswer()
        {
            User asker, other;
            Site a = Member(out asker), b = Member(out other);
            int id = Ask(a, NewClass(), Name("问题"));
            // Reads the captcha in b's session, then submits a different four-digit code. Adding 1
            // modulo 10000 always changes it: "0042" becomes "0043" and "9999" becomes "0000".
            string code = b.ReadVerifyCode();
            Assert.Contains("验证码填写错误", Answer(b, id, "错码回答", ((int.Parse(code) + 1) % 10000).ToString("0000")));
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM Answers WHERE QuestionID=@id", SqlHelper.P("@id", id)));
            // The asker's own question page has no submit button, so the asker cannot answer it.
            Assert.DoesNotContain("btnSubmit", a.GetText("Knowledge/QuestionInfo.aspx?id=" + id));
        }

        [Fact]
        public void AMembersHomeShowsTheQuestionsTheyAnswered()
        {
            User asker, other;
            Site a = Member(out asker), b = Member(out other);
            string cls = NewClass(), title = Name("问题");
            int id = Ask(a, cls, title);
            Answer(b, id, "回答" + title);
            // A second answered question makes the expected count 2.
            Answer(b, Ask(a, cls, Name("问题")), "回答");
            // Keeps only the text after the answered-questions heading; index [1] throws if the
            // heading is not on the page.
            string box = b.GetText("Knowledge/PersonalInfo.aspx").Split(new[] { "回答过的问题" }, StringSplitOptions.None)[1];
            Assert.Contains("<a href='/Knowledge/QuestionInfo.aspx?id=" + id + "' target=\"_blank\">" + title + "</a></td><td>" + cls + "</td>", box);
            Assert.Contains("共 <font color=red>2</font> 条记录", box);
        }

        [Fact]
        public void TheAdministratorListsEveryonesQuestionsAndBatchDeletesThem()
        {
            User asker, other;
            Site a = Member(out asker), b = Member(out other);
            string title = Name("问题");
            int id = Ask(a, NewClass(), title);
            Answer(b, id, "回答" + title);

            // A member without the right code is redirected, and the Location header points at
            // Err_NoRight.
            Assert.Contains("Err_NoRight", a.Get("Knowledge/QuestionsManage_Admin.aspx").Headers.Location.ToString());
            const string url = "Knowledge/QuestionsManage_Admin.aspx";
            Site admin = Site.SignedIn("QuestionsManage_AdminSEE");
            string page = admin.GetText(url);
            // Finds the single grid row holding the title. Its checkbox name,
            // gvQuestion$ctlNN$chkSel, is posted as "on" to select the row for the batch delete.
            Match row = Regex.Matches(page, "<tr.*?</tr>", RegexOptions.Singleline).Cast<Match>().Single(m => m.Value.Contains(">" + title + "</a>"));
            Assert.Contains("<td>" + asker.UserCName + "</td>", row.Value);
            string box = Regex.Match(row.Value, "name=\"(gvQuestion\\$ctl[0-9]+\\$chkSel)\"").Groups[1].Value;
            page = Text(admin.PostBack(url, page, F(box, "on", "btnBatchDel", "批量删除")));
            Assert.DoesNotContain(title, page);
            // The batch delete removes the question's answers as well, and the one message left by
            // b's answer is now counted with ReadState=1.
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM Answers WHERE QuestionID=@id", SqlHelper.P("@id", id)));
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM SMessage WHERE Comefrom=3 AND ReadState=1 AND URL2=@q", SqlHelper.P("@q", id.ToString())));
        }

        [Fact]
        public void AQuestionTheAdministratorAddsAfterAnEditIsTheOneHisNextSaveChanges()
        {
            User asker;
            Site a = Member(out asker);
            string cls = NewClass(), title = Name("问题"), added = Name("新问题");
            int id = Ask(a, cls, title);
            const string url = "Knowledge/QuestionsManage_Admin.aspx";
            Site admin = Site.SignedIn("QuestionsManage_AdminSEE");
            string page = admin.GetText(url);
            Match row = Regex.Matches(page, "<tr.*?</tr>", RegexOptions.Singleline).Cast<Match>().Single(m => m.Value.Contains(">" + title + "</a>"));
            // Edits the member's question, found by its row's Edit$N argument, and saves it
            // unchanged. The admin then uses "continue adding" to create a second question through
            // the category picker.
            page = Text(admin.PostBack(url, page, F("__EVENTARGUMENT", Regex.Match(row.Value, "Edit\\$[0-9]+").Value), "gvQuestion"));
            Assert.Contains("更新成功", page = Text(admin.PostBack(url, page, F("txtName", title, "txtDescription", "内容" + title, "btnSave", "保存"))));
            page = Text(admin.PostBack(url, page, F("btnAddGoOn", "继续添加")));
            page = Text(admin.PostBack(url, page, F("btnSelectClas", "选择类别")));
            page = Select(admin, url, page, "TreeView1", cls);
            page = Text(admin.PostBack(url, page, F("btnSelectClass", "确定")));
            page = Text(admin.PostBack(url, page, F("txtName", added, "txtDescription", "内容", "btnSave", "保存")));
            // Not adding another keeps the new question on the form, and saving again changes it.
            page = Text(admin.PostBack(url, page, F("btnNo", "否")));
            Assert.Contains("更新成功", Text(admin.PostBack(url, page, F("txtName", added + "改", "txtDescription", "内容", "btnSave", "保存"))));
            Assert.Equal(title, SqlHelper.Scalar("SELECT Title FROM Questions WHERE ID=@id", SqlHelper.P("@id", id)));
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM Questions WHERE Title=@t", SqlHelper.P("@t", added + "改")));
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM Questions WHERE Title=@t", SqlHelper.P("@t", added)));
        }

        [Fact]
        public void AMembersQuestionListShowsOnlyTheirQuestionsAndSearchesTheTitle()
        {
            User asker, other;
            Site a = Member(out asker), b = Member(out other);
            string cls = NewClass(), mine = Name("周报"), theirs = Name("月报");
            Ask(a, cls, mine);
            Ask(a, cls, Name("问题"));
            Ask(b, cls, theirs);
            // Opens the asker's list while signed in as b; only the asker's two questions should
            // appear.
            string url = "Knowledge/PersonalQuestionsList.aspx?userid=" + asker.ID;
            string page = b.GetText(url);
            Assert.Contains(mine, page);
            Assert.DoesNotContain(theirs, page);
            Assert.Contains("共 <font color=red>2</font> 条记录", page);
            // mine.Substring(2) drops the two-character prefix and keeps the 8 hex digits, which
            // match only that title, so the search returns 1 record.
            page = Text(b.PostBack(url, page, F("ddlFieldName", "Title", "txtFieldValue", mine.Substring(2), "btnSearch", "查询")));
            Assert.Contains("共 <font color=red>1</font> 条记录", page);
            Assert.Contains(mine, page);
        }

        [Fact]
        public void AGradeStartsAboveTheLastOneIsRenamedAndOnlyTheLastIsDeleted()
        {
            const string url = "Knowledge/GradeManage.aspx";
            Site site = Site.SignedIn("GradeManageSEE");
            // The next grade's rank is the highest rank plus 1, which is 1 on an empty table.
            int rank = SqlHelper.Count("SELECT IFNULL(MAX(Rank), 0) FROM Grade") + 1;
            // The next lower limit is the last grade's HighLimit plus 1 (0 when there are no
            // grades); a last HighLimit of 100 gives 101.
            int low = SqlHelper.Count("SELECT IFNULL((SELECT HighLimit + 1 FROM Grade ORDER BY Rank DESC LIMIT 1), 0)");
            string name = Name("等级");
            string page = Text(site.PostBack(url, site.GetText(url), F("btnAdd", "添加等级")));
            Assert.Contains("<span id=\"lblRank\">" + rank + "</span>", page);
            Assert.Contains("<span id=\"lblLowLimit\">" + low + "</span>", page);
            // An upper limit equal to the lower limit is refused; low+50 is accepted.
            Assert.Contains("您的积分上限值必须要大于下限值", Text(site.PostBack(url, page, F("txtName", name, "txtHighLimit", low.ToString(), "btnSave", "保存"))));
            page = Text(site.PostBack(url, page, F("txtName", name, "txtHighLimit", (low + 50).ToString(), "btnSave", "保存")));
            Assert.Contains("保存成功", page);
            page = Text(site.PostBack(url, site.GetText(url), F("btnAdd", "添加等级")));
            // After saving, the next add form starts at low+51, one above the saved upper limit.
            Assert.Contains("<span id=\"lblLowLimit\">" + (low + 51) + "</span>", page);
            // Reusing the saved name is refused with the duplicate-name message.
            Assert.Contains("名称重复", Text(site.PostBack(url, page, F("txtName", name, "txtHighLimit", (low + 60).ToString(), "btnSave", "保存"))));
            int id = Convert.ToInt32(SqlHelper.Scalar("SELECT ID FROM Grade WHERE Name=@n AND Rank=@r AND LowLimit=@l AND HighLimit=@h",
                SqlHelper.P("@n", name), SqlHelper.P("@r", rank), SqlHelper.P("@l", low), SqlHelper.P("@h", low + 50)));

            page = site.GetText(url);
            // The number of Edit$N links minus 1 is the index of the last row.
            int last = Regex.Matches(page, "Edit\\$[0-9]+").Count - 1;
            // Only the last row offers a delete link. The "&" after the index matches the start of
            // the escaped quote, so Delete$1 cannot match inside Delete$10.
            Assert.Contains("Delete$" + last, page);
            Assert.DoesNotContain("Delete$" + (last - 1) + "&", page);
            page = Text(site.PostBack(url, page, F("__EVENTARGUMENT", "Edit$" + last), "gvGrade"));
            // Renaming keeps the limits, which the next line checks through HighLimit still being
            // low+50.
            Assert.Contains("更新成功", Text(site.PostBack(url, page, F("txtName", name + "改", "btnSave", "保存"))));
            Assert.Equal(low + 50, SqlHelper.Count("SELECT HighLimit FROM Grade WHERE ID=@id AND Name=@n", SqlHelper.P("@id", id), SqlHelper.P("@n", name + "改")));

            page = Text(site.PostBack(url, site.GetText(url), F("__EVENTARGUMENT", "Delete$" + last), "gvGrade"));
            Assert.Equal(0, SqlHelper.Count("SELECT COUNT(*) FROM Grade WHERE ID=@id", SqlHelper.P("@id", id)));
        }

        [Fact]
        public void TheReportsShowEachMembersPointsAndEachCategorysClicks()
        {
            User asker, first;
            Site a = Member(out asker), b = Member(out first);
            int id = Ask(a, NewClass(), Name("问题"));
            string answer = Name("回答");
            string url = "Knowledge/QuestionInfo.aspx?id=" + id;
            Answer(b, id, answer);
            string page = a.GetText(url);
            // With only a best answer, the answerer has 2 points and 1 accepted answer, which the
            // report line shows.
            a.PostBack(url, page, F(), AnswerLink(page, answer, "设为最佳答案"));
            Assert.Contains(first.UserCName + "（发布知识数量:0，转化为企业知识数量：0，积分：2，提问数量：0，回答采纳数量：1）", Site.SignedIn().GetText("Knowledge/Report.aspx"));

            string cls = Name("类");
            // A personal category for the asker holds two knowledge items with click rates 3 and
            // 4, so the class report shows 7.
            int classId = SqlHelper.Insert("INSERT INTO KnowledgeClass_P (UserID, ClassName) VALUES (@u, @n)", SqlHelper.P("@u", asker.ID), SqlHelper.P("@n", cls));
            SqlHelper.Execute("INSERT INTO Knowledge_P (ClassID, Title, UserID, ClickRate) VALUES (@c, 'a', @u, 3), (@c, 'b', @u, 4)", SqlHelper.P("@c", classId), SqlHelper.P("@u", asker.ID));
            Assert.Contains("<td>7</td><td>" + cls + "（关注度:7）</td>", Site.SignedIn().GetText("Knowledge/KnowledgeClassReport.aspx"));
        }
    }
}
