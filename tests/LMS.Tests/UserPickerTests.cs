/*
 * Tests for the ChooseUserQuery page, which picks users through ticked units, a white list and a
 * black list and saves the choice as query conditions. The saved conditions are read back through
 * PlanBFL.GetQueryConditionValue by type, condition type and comeid. A random unit name and comeid
 * in each test keep its rows apart from other runs. As the asserts show, condition type "4" holds
 * white-list users and "5" black-list users.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.Text.RegularExpressions;
using LMS.BFL;
using SMART_Authority.Model;
using Xunit;

namespace LMS.Tests
{
    public class UserPickerTests
    {
        static UserPickerTests()
        {
            Site.UseSiteConfig();
        }

        /// <summary>
        /// Eight hex characters make the unit name unique, so the tree and grid patterns match only
        /// this test's unit.
        /// </summary>
        private static string Unit()
        {
            return "单位" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// Seeding from a Guid hash gives each call its own sequence. Next returns a value from
        /// 1000000 up to int.MaxValue - 1.
        /// </summary>
        private static int ComeId()
        {
            return new Random(Guid.NewGuid().GetHashCode()).Next(1000000, int.MaxValue);
        }

        private static string Text(System.Net.Http.HttpResponseMessage r)
        {
            Site.Assert200(r, "ChooseUserQuery.aspx");
            return r.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// The lazy, single-line match keeps everything from the gvUser table tag to its first
        /// closing tag, so asserts ignore names shown in the list boxes.
        /// </summary>
        private static string Grid(string page)
        {
            return Regex.Match(page, "<table[^>]*id=\"gvUser\".*?</table>", RegexOptions.Singleline).Value;
        }

        [Fact]
        public void ChooseUserQueryPicksTheUsersOfATickedUnitAndSavesTheChoiceForTheHost()
        {
            string unit = Unit();
            // The asserts use ids[0] as the value saved for the unit, and ids[1] and ids[2] as the
            // list-box values of the first and second user.
            string[] ids = Site.NewUnit(unit, "甲", "乙");
            int comeId = ComeId();
            string url = "UserControls/ChooseUserQuery.aspx?type=3&comeid=" + comeId;
            Site site = Site.SignedIn();
            string page = site.GetText(url);
            // The captured name belongs to the tree checkbox placed just before the unit's link;
            // posting it as "on" ticks the unit.
            string box = Regex.Match(page, "name=\"(TreeView1_cs_[0-9_]+)\" type=\"checkbox\" /><a[^>]*>" + unit + "<").Groups[1].Value;

            page = Text(site.PostBack(url, page, new Dictionary<string, string> { { box, "on" }, { "btnShow", "预览人员" } }));
            Assert.Contains(unit + "甲", Grid(page));
            Assert.Contains(unit + "乙", Grid(page));
            Assert.DoesNotContain("张三", Grid(page));
            // The box is posted again with Save because a checkbox only reaches the server while
            // ticked.
            Assert.Contains("保存成功", Text(site.PostBack(url, page, new Dictionary<string, string> { { box, "on" }, { "btnSave", "保存" } })));

            // The saved unit is expected under the ID returned by
            // Site.Authority().GetBottomNode(), and it must be the only value there.
            string type = Site.Authority().GetBottomNode().ID;
            Assert.Equal(new[] { ids[0] }, PlanBFL.Instance.GetQueryConditionValue(3, type, comeId).Tables[0].Rows.Cast<DataRow>().Select(r => r["ConditionValue"].ToString()));
            // Reopening the page restores the tick from the saved condition.
            Assert.Contains("name=\"" + box + "\" type=\"checkbox\" checked=\"checked\"", site.GetText(url));
        }

        [Fact]
        public void WhiteListAddsAUserOutsideTheTickedUnitsAndBlackListTakesOneOut()
        {
            string unit = Unit();
            string[] ids = Site.NewUnit(unit, "甲", "乙");
            int comeId = ComeId();
            string url = "UserControls/ChooseUserQuery.aspx?type=3&comeid=" + comeId;
            Site site = Site.SignedIn();
            string page = site.GetText(url);
            string box = Regex.Match(page, "name=\"(TreeView1_cs_[0-9_]+)\" type=\"checkbox\" /><a[^>]*>" + unit + "<").Groups[1].Value;

            // White list: the chooser's tree shows the users of the root organisation; the first new user is moved right and confirmed.
            page = Text(site.PostBack(url, page, new Dictionary<string, string> { { "btnWhiteAdd", "添加" } }));
            // The pattern picks the postback argument of the 总公司 node in the white-list chooser's
            // tree.
            string root = Regex.Match(page, "ChooseUserWhite\\$tree&#39;,&#39;(sel\\|[0-9_]+)&#39;\\)\"[^>]*>总公司<").Groups[1].Value;
            // Posting that argument with ChooseUserWhite$tree as event target selects the node,
            // which fills the left list with its users.
            page = Text(site.PostBack(url, page, new Dictionary<string, string> { { "__EVENTARGUMENT", root } }, "ChooseUserWhite$tree"));
            page = Text(site.PostBack(url, page, new Dictionary<string, string> { { "ChooseUserWhite$lstLeftList", ids[1] }, { "ChooseUserWhite$btnToRight", ">" } }));
            page = Text(site.PostBack(url, page, new Dictionary<string, string> { { "ChooseUserWhite$btnSave", "确定" } }));
            Assert.Contains("value=\"" + ids[1] + "\">" + unit + "甲<", Site.Select(page, "lstWhiteList"));
            // With no unit ticked, the preview shows only the white-listed user.
            page = Text(site.PostBack(url, page, new Dictionary<string, string> { { "btnShow", "预览人员" } }));
            Assert.Contains(unit + "甲", Grid(page));
            Assert.DoesNotContain(unit + "乙", Grid(page));

            // Black list: with the unit ticked, removing the second user from the preview moves him to the black list.
            page = Text(site.PostBack(url, page, new Dictionary<string, string> { { box, "on" }, { "btnShow", "预览人员" } }));
            // The first postback target after the second user's cell in the grid is that row's
            // remove link.
            string remove = Regex.Match(Grid(page), unit + "乙<.*?__doPostBack\\(&#39;([^&]+)&#39;", RegexOptions.Singleline).Groups[1].Value;
            // The tick is kept in the post so the preview still lists the unit's other users.
            page = Text(site.PostBack(url, page, new Dictionary<string, string> { { box, "on" } }, remove));
            Assert.DoesNotContain(unit + "乙", Grid(page));
            Assert.Contains("value=\"" + ids[2] + "\">" + unit + "乙乙<", Site.Select(page, "lstBlackList"));
            Text(site.PostBack(url, page, new Dictionary<string, string> { { box, "on" }, { "btnSave", "保存" } }));
            Assert.Equal(ids[1], PlanBFL.Instance.GetQueryConditionValue(3, "4", comeId).Tables[0].Rows[0]["ConditionValue"]);
            Assert.Equal(ids[2], PlanBFL.Instance.GetQueryConditionValue(3, "5", comeId).Tables[0].Rows[0]["ConditionValue"]);
        }

        [Fact]
        public void SavingConditionsReplacesThoseOfTheSameTypeAndIdOnlyAndSkipsEmptySlots()
        {
            int comeId = ComeId();
            // Judging by the asserts, the three arrays are saved under condition types "2", "4"
            // and "5".
            PlanBFL.Instance.Set_Right_QueryCondition(comeId, 1, "2", new[] { "11", null }, new[] { "21" }, new string[0]);
            PlanBFL.Instance.Set_Right_QueryCondition(comeId, 3, "2", new[] { "12" }, new string[0], new[] { "31" });
            // This call replaces type 1's rows. Condition "2" goes from 11 to 13,14 because null
            // slots are skipped, "4" loses 21 because its array is now empty, and "5" becomes 32.
            // Type 3's 12 and 31 are left alone.
            PlanBFL.Instance.Set_Right_QueryCondition(comeId, 1, "2", new[] { null, "13", "14" }, new string[0], new[] { "32" });

            Func<int, string, string> values = (type, conditionType) => string.Join(",",
                PlanBFL.Instance.GetQueryConditionValue(type, conditionType, comeId).Tables[0].Rows.Cast<DataRow>().Select(r => r["ConditionValue"].ToString()));
            Assert.Equal("13,14", values(1, "2"));
            Assert.Equal("", values(1, "4"));
            Assert.Equal("32", values(1, "5"));
            Assert.Equal("12", values(3, "2"));
            Assert.Equal("31", values(3, "5"));
        }
    }
}
