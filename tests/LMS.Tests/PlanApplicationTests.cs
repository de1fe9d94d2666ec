/*
 * Tests the plan application and approval pages through Site postbacks, with plans, activities,
 * conditions and learning minutes seeded by SqlHelper. A learner goes from ApplyPlanLFRM (search,
 * then lbtnLook) to ApplyPlanInfo (申请, then 确定 with a reason). An administrator decides through
 * ApprovalPlan or lkPlanInfo. Decisions show up in ApplyPlan.IsPass, in the approval counts and in
 * PersonalPlans. Finish and entry conditions are driven by LearnTime rows with Module 3 and the
 * plan id, tested on either side of a 30-minute threshold. Random names from Name keep each test's
 * plans apart, and every search filters by them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using LMS.DAL;
using Xunit;

namespace LMS.Tests
{
    /// <summary>A learner applies for a plan; an administrator approves or rejects; the learner then has the plan and, its finish conditions met, has completed it.</summary>
    public class PlanApplicationTests
    {
        /// <summary>
        /// Runs once, before the first test of the class touches Site or SqlHelper, so the site
        /// configuration is loaded for all of them.
        /// </summary>
        static PlanApplicationTests() { Site.UseSiteConfig(); }

        private const string ApplyList = "Plan/ApplyPlanLFRM.aspx";
        private const string Approval = "Plan/ApprovalPlan.aspx";

        /// <summary>An enabled plan of a new type (plans and types are entered through the plan wizard, another job's pages).</summary>
        private static int NewPlan(string name, string endTime = "2100-01-01", int applyNum = 0)
        {
            // Every call makes its own type, named 类 plus the plan name, which MyCompletePlan
            // later shows beside the plan.
            int type = SqlHelper.Insert("INSERT INTO PlanType (Name) VALUES (@n)", SqlHelper.P("@n", "类" + name));
            // ApplyNum 0 shows as 不限 on the approval list. BeginTime lies in the past, so endTime
            // alone decides whether the plan is current.
            return SqlHelper.Insert("INSERT INTO Plan (TypeID, PlanName, Descrip, BeginTime, EndTime, IsCanApply, ApplyNum, State) VALUES (@t, @n, '简介', '2000-01-01', @e, 1, @a, 1)",
                SqlHelper.P("@t", type), SqlHelper.P("@n", name), SqlHelper.P("@e", endTime), SqlHelper.P("@a", applyNum));
        }

        private static string Name()
        {
            // Eight hex characters of a new GUID make the name unique to one test.
            return "计划" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        private static string Text(HttpResponseMessage r)
        {
            return r.Content.ReadAsStringAsync().Result;
        }

        private static string Row(string html, string grid, string text)
        {
            // Returns the grid prefix of the first row containing the text, e.g. gvPlan$ctl02. The
            // caller appends a button name to form the event target.
            Match row = Regex.Matches(html, "<tr.*?</tr>", RegexOptions.Singleline).Cast<Match>().First(m => m.Value.Contains(text));
            return Regex.Match(row.Value, grid + "\\$ctl\\d+").Value;
        }

        private static string Plans(Site site, string name)
        {
            string page = site.GetText(ApplyList);
            // ddlState 0 with the name filter. A plan the user has already applied for drops out
            // of this result, as the first test checks.
            return Text(site.PostBack(ApplyList, page, new Dictionary<string, string> { { "ddlState", "0" }, { "txtName", name }, { "btnSearch", "查询" } }));
        }

        /// <summary>Opens the plan from the list, presses 申请, writes the reason and confirms.</summary>
        private static string Apply(Site site, string name, string reason)
        {
            string list = Plans(site, name);
            // lbtnLook answers with a redirect, which is followed with a plain GET to obtain the
            // info page's form.
            string info = site.Get(site.PostBack(ApplyList, list, new Dictionary<string, string> { { "ddlState", "0" }, { "txtName", name } }, Row(list, "gvPlan", name) + "$lbtnLook").Headers.Location.ToString()).Content.ReadAsStringAsync().Result;
            // Postbacks go to a path rebuilt from the PlanID, looked up by the unique plan name.
            string path = "Plan/ApplyPlanInfo.aspx?id=" + SqlHelper.Scalar("SELECT PlanID FROM Plan WHERE PlanName=@n", SqlHelper.P("@n", name));
            // 申请 brings up the reason form. 确定 with txtApplyTrainAetiology submits it, and the
            // response text is returned so callers can check for 申请成功.
            string form = Text(site.PostBack(path, info, new Dictionary<string, string> { { "btnApply", "申请" } }));
            return Text(site.PostBack(path, form, new Dictionary<string, string> { { "txtApplyTrainAetiology", reason }, { "btnAdd", "确定" } }));
        }

        private static string Applications(Site site, string name)
        {
            string page = site.GetText(Approval);
            // ddlState -1 lists applications in every state, so both 未审核 and 通过 rows are found.
            return Text(site.PostBack(Approval, page, new Dictionary<string, string> { { "ddlState", "-1" }, { "txtName", name }, { "btnSearch", "查询" } }));
        }

        [Fact]
        public void AnApprovedApplicationPutsThePlanAmongTheLearnersPlans()
        {
            string name = Name();
            NewPlan(name);
            Site site = Site.SignedIn("ApprovalPlanSEE");
            Assert.Contains(name + "</td>", Plans(site, name));
            Assert.Contains("申请成功", Apply(site, name, "岗位需要"));
            // After 申请成功, the plan is no longer offered on the apply list.
            Assert.DoesNotContain(name + "</td>", Plans(site, name));

            string approval = Applications(site, name);
            // The row shows the applicant, plan, reason, end time, 0 applied against the unlimited
            // ApplyNum 0, and 未审核. The plan is not yet in PersonalPlans.
            Assert.Matches("<td>张三</td><td>" + name + "</td><td>[^<]*</td><td>岗位需要</td><td>2100/1/1</td><td>0/不限</td><td>未审核</td>", approval);
            Assert.DoesNotContain(name, site.GetText("Plan/PersonalPlans.aspx"));

            // lbtnYes on the row approves it. The count becomes 1/不限, the state 通过, and the plan
            // appears in PersonalPlans.
            site.PostBack(Approval, approval, new Dictionary<string, string> { { "ddlState", "-1" }, { "txtName", name } }, Row(approval, "gvApplyPlan", name) + "$lbtnYes");
            Assert.Contains("<td>1/不限</td><td>通过</td>", Applications(site, name));
            Assert.Contains(name + "</td>", site.GetText("Plan/PersonalPlans.aspx"));
        }

        [Fact]
        public void APlanIsCompletedWhenItsFinishConditionsAreMet()
        {
            Site site = Site.SignedIn();
            string done = Name(), undone = Name();
            // Both plans are identical except for the minutes: 30 for done and 29 for undone,
            // against GreaterEqual '30'.
            foreach (string name in new[] { done, undone })
            {
                int plan = NewPlan(name);
                int course = SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State) VALUES (0, @n, 1)", SqlHelper.P("@n", "课" + name));
                int activity = SqlHelper.Insert("INSERT INTO Activity (PlanID, Name, Type, ActivityID) VALUES (@p, '学习', 1, @c)", SqlHelper.P("@p", plan), SqlHelper.P("@c", course));
                SqlHelper.Execute("INSERT INTO Conditions (PlanID, ActivityID, ActivityType, ConditionType, GreaterEqual) VALUES (@p, @a, 1, 2, '30')", SqlHelper.P("@p", plan), SqlHelper.P("@a", activity));
                SqlHelper.Execute("INSERT INTO LearnTime (UserID, Module, ModuleID, CourseID, TotalTime) VALUES ('1', 3, @p, @c, @t)",
                    SqlHelper.P("@p", plan), SqlHelper.P("@c", course), SqlHelper.P("@t", name == done ? 30 : 29));
                // IsPass 1 gives user '1' the plan without an approval step. The PersonalPlans
                // assertions show this is the signed-in user.
                SqlHelper.Execute("INSERT INTO ApplyPlan (PlanID, UserID, ApplyType, IsPass) VALUES (@p, '1', 1, 1)", SqlHelper.P("@p", plan));
            }
            string plans = site.GetText("Plan/PersonalPlans.aspx");
            Assert.Contains(done + "</td>", plans);
            Assert.Contains(undone + "</td>", plans);

            // LinkButton1 on PlanIntro redirects to MyCompletePlan.
            Assert.Contains("MyCompletePlan.aspx", site.PostBack("Plan/PlanIntro.aspx", site.GetText("Plan/PlanIntro.aspx"), new Dictionary<string, string>(), "LinkButton1").Headers.Location.ToString());
            string complete = site.GetText("Plan/MyCompletePlan.aspx");
            // Only the plan with 30 minutes is listed as complete, with its type and 无时效性 in both
            // time cells.
            Assert.Contains("<td>" + done + "</td><td>类" + done + "</td><td>无时效性</td><td>无时效性</td>", complete);
            Assert.DoesNotContain(undone, complete);
        }

        [Fact]
        public void APlansActivitiesShowProgressAndOpenOnceTheirConditionsAreMet()
        {
            Site site = Site.SignedIn();
            string name = Name();
            int plan = NewPlan(name);
            int course = SqlHelper.Insert("INSERT INTO Course (TypeID, Name, State) VALUES (0, @n, 1)", SqlHelper.P("@n", "课" + name));
            int study = SqlHelper.Insert("INSERT INTO Activity (PlanID, Name, Type, ActivityID) VALUES (@p, '学习', 1, @c)", SqlHelper.P("@p", plan), SqlHelper.P("@c", course));
            // The homework activity's ActivityID 77 is the exam id that the homework redirect
            // opens.
            int homework = SqlHelper.Insert("INSERT INTO Activity (PlanID, Name, Type, ActivityID) VALUES (@p, '作业', 3, 77)", SqlHelper.P("@p", plan));
            int condition = SqlHelper.Insert("INSERT INTO Conditions (PlanID, ActivityID, ActivityType, ConditionType, GreaterEqual) VALUES (@p, @a, 1, 1, '30')", SqlHelper.P("@p", plan), SqlHelper.P("@a", study));
            // ConditionSet makes the homework depend on the 30-minute study condition, with the
            // condition's id stored as text.
            SqlHelper.Execute("INSERT INTO ConditionSet (PlanID, ActivityID, `Condition`) VALUES (@p, @a, @c)", SqlHelper.P("@p", plan), SqlHelper.P("@a", homework), SqlHelper.P("@c", condition.ToString()));
            // The user has 29 minutes, one short of the condition.
            SqlHelper.Execute("INSERT INTO LearnTime (UserID, Module, ModuleID, CourseID, TotalTime) VALUES ('1', 3, @p, @c, 29)", SqlHelper.P("@p", plan), SqlHelper.P("@c", course));
            string path = "Plan/PersonalActivity.aspx?Id=" + plan;

            string page = site.GetText(path);
            // The study row reads 无 and shows its 29 minutes; the homework row reads 有 and 未考试.
            Assert.Matches("<td>学习</td><td>无</td><td>\\s*<span[^>]*>29分钟</span>", page);
            Assert.Matches("<td>作业</td><td>有</td><td>\\s*<span[^>]*>未考试</span>", page);
            // At 29 minutes, the homework is refused with a message naming the study activity's
            // requirement.
            Assert.Contains("您还未达到进入此活动的要求！\\n学习【学习】时间需大于30分钟", Text(site.PostBack(path, page, new Dictionary<string, string>(), Row(page, "gvActivitys", "作业") + "$ibtnActivity")));
            // The study activity has no entry condition, so it redirects straight to the course
            // player with type=3 and the plan id.
            Assert.Equal("/Learn/LearnCourse.aspx?Id=" + course + "&type=3&pid=" + plan, site.PostBack(path, page, new Dictionary<string, string>(), Row(page, "gvActivitys", "29分钟") + "$ibtnActivity").Headers.Location.ToString());

            // At 30 minutes the condition is met, and the same homework button now redirects to
            // OnLineHomeWork with exam 77.
            SqlHelper.Execute("UPDATE LearnTime SET TotalTime=30 WHERE Module=3 AND ModuleID=@p", SqlHelper.P("@p", plan));
            page = site.GetText(path);
            Assert.Equal("/Exam/OnLineHomeWork.aspx?ExamID=77", site.PostBack(path, page, new Dictionary<string, string>(), Row(page, "gvActivitys", "作业") + "$ibtnActivity").Headers.Location.ToString());
        }

        [Fact]
        public void AnExpiredPlanCannotBeAppliedFor()
        {
            string name = Name();
            // With an end time already past, the info page shows the expired message and renders
            // btnApply disabled.
            int plan = NewPlan(name, "2020-01-01");
            string info = Site.SignedIn().GetText("Plan/ApplyPlanInfo.aspx?id=" + plan);
            Assert.Contains("该计划已经过期，暂不能申请！", info);
            Assert.Matches("<input[^>]*name=\"btnApply\"[^>]*disabled", info);
        }

        [Fact]
        public void ApplicationsRejectedTogetherCanBeAppliedForAgain()
        {
            Site site = Site.SignedIn("ApprovalPlanSEE");
            string prefix = Name();
            string first = prefix + "甲", second = prefix + "乙", third = prefix + "丙";
            NewPlan(first);
            NewPlan(second);
            NewPlan(third);
            Apply(site, first, "一");
            Apply(site, second, "二");
            Apply(site, third, "三");

            // Listed as pending, so a rejected row leaves the list: each ticked row is still rejected, and only those.
            string approval = Text(site.PostBack(Approval, site.GetText(Approval), new Dictionary<string, string> { { "ddlState", "0" }, { "txtName", prefix }, { "btnSearch", "查询" } }));
            // The batch post ticks chkSel on the first two rows only, leaving the third pending.
            site.PostBack(Approval, approval, new Dictionary<string, string>
            {
                { "ddlState", "0" }, { "txtName", prefix }, { "btnBatchNo", "批量拒绝" },
                { Row(approval, "gvApplyPlan", first) + "$chkSel", "on" }, { Row(approval, "gvApplyPlan", second) + "$chkSel", "on" }
            });
            // IsPass is 2 for the two rejected plans and 0 for the untouched third. The expected
            // order follows ORDER BY PlanName.
            Assert.Equal(third + ",0;" + second + ",2;" + first + ",2", (string)SqlHelper.Scalar("SELECT GROUP_CONCAT(p.PlanName, ',', a.IsPass ORDER BY p.PlanName SEPARATOR ';') FROM ApplyPlan a JOIN Plan p ON p.PlanID=a.PlanID WHERE p.PlanName LIKE @n",
                SqlHelper.P("@n", prefix + "%")));
            // A rejected plan is offered for application again.
            Assert.Contains(first + "</td>", Plans(site, first));

            string info = site.GetText("Plan/ApplyPlanInfo.aspx?id=" + SqlHelper.Scalar("SELECT PlanID FROM Plan WHERE PlanName=@n", SqlHelper.P("@n", first)));
            Assert.Contains("没有通过审批", info);
            // Applying again succeeds and reuses the single ApplyPlan row, which now has IsPass 0
            // and the new reason.
            Assert.Contains("申请成功", Apply(site, first, "再申请"));
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM ApplyPlan a JOIN Plan p ON p.PlanID=a.PlanID WHERE p.PlanName=@n AND a.IsPass=0 AND a.ApplyTrainAetiology='再申请'", SqlHelper.P("@n", first)));
            Assert.Equal(1, SqlHelper.Count("SELECT COUNT(*) FROM ApplyPlan a JOIN Plan p ON p.PlanID=a.PlanID WHERE p.PlanName=@n", SqlHelper.P("@n", first)));
        }

        [Fact]
        public void AFullPlanTakesNoMoreApplicationsAndItsDetailsPageApproves()
        {
            Site site = Site.SignedIn("ApprovalPlanSEE");
            string name = Name();
            // ApplyNum 1 allows one applicant, and this application takes that place.
            int plan = NewPlan(name, applyNum: 1);
            Apply(site, name, "名额");
            int apply = Convert.ToInt32(SqlHelper.Scalar("SELECT ApplyID FROM ApplyPlan WHERE PlanID=@p", SqlHelper.P("@p", plan)));
            string path = "Plan/lkPlanInfo.aspx?id=" + plan + "&ApplyID=" + apply;
            string details = site.GetText(path);
            // The details page shows the reason and 未审核, and its btnYes approves the application.
            Assert.Contains("<span id=\"lblYY\">名额</span>", details);
            Assert.Contains("<span id=\"lblZT\">未审核</span>", details);
            site.PostBack(path, details, new Dictionary<string, string> { { "btnYes", "通过" } });
            Assert.Contains("<span id=\"lblZT\">通过</span>", site.GetText(path));

            Site other = Site.SignedInAs("70001", "other", "李四");
            // A second user then gets the over-limit message, because the one place is used.
            Assert.Contains("该计划已经超过了申请人数限度，暂不能申请！", other.GetText("Plan/ApplyPlanInfo.aspx?id=" + plan));
        }

        private static int Pending(string remind, string label)
        {
            // Reads N from the label's N条未审核 text, where Groups[1] holds the digits. If the label
            // is missing, the empty group makes int.Parse throw.
            return int.Parse(Regex.Match(remind, "Approval1_" + label + "\">(\\d+)条未审核").Groups[1].Value);
        }

        [Fact]
        public void TheApprovalBoxCountsPendingApplicationsAndLinksToTheirApprovalPages()
        {
            // Signed in with all three approval rights, so all three counts render. The counts
            // read here are a baseline, so pending rows left by other tests do not matter.
            Site site = Site.SignedIn("ApprovalCourseSEE", "ApprovalLicenseSEE", "ApprovalPlanSEE");
            string before = site.GetText("remind.aspx");
            string name = Name();
            NewPlan(name);
            Apply(site, name, "待审");
            int license = SqlHelper.Insert("INSERT INTO License (Name) VALUES (@n)", SqlHelper.P("@n", "执照" + name));
            // A licence application inserted with no review fields counts as one more pending
            // item.
            SqlHelper.Execute("INSERT INTO ApplyLicense (LicenseID, UserID) VALUES (@l, '1')", SqlHelper.P("@l", license));

            string after = site.GetText("remind.aspx");
            // The plan and licence counts each rise by one, while the untouched course count stays
            // the same.
            Assert.Equal(Pending(before, "lblPlan") + 1, Pending(after, "lblPlan"));
            Assert.Equal(Pending(before, "lblLicense") + 1, Pending(after, "lblLicense"));
            Assert.Equal(Pending(before, "lblCourse"), Pending(after, "lblCourse"));
            Assert.Contains("<tr id=\"Approval1_trPlan\" style=\"display:block;\">", after);
            // The plan row is displayed, and its link redirects to index.aspx with comid=9.
            Assert.EndsWith("index.aspx?comid=9", site.PostBack("remind.aspx", after, new Dictionary<string, string>(), "Approval1$lbtPlan").Headers.Location.ToString());
        }

        [Fact]
        public void ApprovalNeedsItsRight()
        {
            // PlanSEE alone lacks ApprovalPlanSEE, so opening ApprovalPlan redirects to the
            // no-right page.
            Assert.EndsWith("/Err_NoRight.aspx", Site.SignedIn("PlanSEE").Get(Approval).Headers.Location.ToString());
        }
    }
}
