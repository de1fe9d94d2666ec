/*
 * Shows one plan and its activities for the current user and decides whether the user may enter an
 * activity. On an enter command, each condition id in the activity's condition expression is
 * replaced by true or false. A condition passes when the result shown in its activity's grid row
 * lies in the condition's range. Common.ChangeRelation then evaluates the string. If entry is
 * refused, the condition sets are turned into readable text for a message; otherwise the page
 * redirects by activity type.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LMS.Model;
using LMS.BFL;
using System.Collections.Generic;
using Winsteps.Validator;
using LMS;
using System.Text.RegularExpressions;

/// <summary>
///功能：我的学习计划的学习，模仿活动页面
///创建时间：2009-6-29
///说明：模仿活动页面
/// </summary>
public partial class Plan_PersonalActivity : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {
            // Without Id both binds are skipped and a message box points to PersonalPlans.aspx.
            // The from check below still runs.
            if (Request.QueryString["Id"] != null)
            {
                BindPlan();
                BindActivity();
            }           

            else
            {
                SMART.Web.Tool.js.MessageBox(this, "页面参数有误，请确认！", "PersonalPlans.aspx");
            }
            // Any from value, not only finish, hides the return button and the enter column.
            if (Request.QueryString["from"] != null)
            {   //从其他页面查看计划时，返回按钮应消失
                btnReturn.Visible = false;
                gvActivitys.Columns[4].Visible = false;  //活动选择的那个LinkButton
            }
        }
    }
    /// <summary>
    /// 绑定计划
    /// </summary>
    private void BindPlan()
    {
        // A non-numeric Id makes int.Parse throw. BeginTime and EndTime must both have values for
        // the .Value calls below.
        Plan plan = PlanBFL.Instance.GetPlan(int.Parse(Request.QueryString["Id"]));

        lblPlanName.Text = plan.PlanName;
        lblPlanType.Text = PlanTypeBFL.Instance.GetPlanType(int.Parse(plan.TypeID.ToString())).Name;
        lblDescrip.Text = plan.Descrip;
        lblBeginTime.Text = plan.BeginTime.Value.ToString("yyyy年MM月dd日");
        lblEndTime.Text = plan.EndTime.Value.ToString("yyyy年MM月dd日");
        // The dd format pads the day to two digits, so these sentinel texts differ from the ones
        // compared in the list pages.
        if (lblBeginTime.Text == "2000年01月01日")
        {
            lblBeginTime.Text = "无时效性";
        }
        if (lblEndTime.Text == "2100年01月01日")
        {
            lblEndTime.Text = "无时效性";
        }
    }
    /// <summary>
    /// 绑定计划中的活动列表
    /// </summary>
    private void BindActivity()
    {
        // The grid is bound from this DataSet, and its first table is then scanned again to count
        // rows by their type value. Types "1" to "4" each add to one counter, and other values are
        // ignored. Example: types 1, 1, 2, 4 give counts 2, 1, 0, 1, and the homework labels are
        // hidden because that count is zero.
        DataSet ds = ActivityBFL.Instance.GetActivityInPlan(Request.QueryString["Id"], this.SysAccess.UserId);
        gvActivitys.DataSource = ds;
        gvActivitys.DataBind();
        //课程数
        int courseCount = 0;
        //考试数
        int examCount = 0;
        //作业数
        int homeWorkCount = 0;
        //线下活动数
        int OfflineCount = 0;
        DataTable dt = ds.Tables[0];
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            switch (dt.Rows[i]["type"].ToString())
            {
                case "1":
                    courseCount = courseCount + 1;
                    break;
                case "2":
                    examCount = examCount + 1;
                    break;
                case "3":
                    homeWorkCount = homeWorkCount + 1;
                    break;
                case "4":
                    OfflineCount = OfflineCount + 1;
                    break;
            }
        }
        lblCourseCount.Text = courseCount.ToString();
        lblExamCount.Text = examCount.ToString();
        lblHomeWorkCount.Text = homeWorkCount.ToString();
        if (homeWorkCount == 0)
        {
            lblHomeWorkCount.Visible = false;
            lblHomeWork.Visible = false;
        }

        lblOfflineCount.Text = OfflineCount.ToString();
    }


    protected void gvActivitys_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        //获取当前LinkButton
        Control ctl = e.CommandSource as Control;

        //得到当前GRIDVIEW的行
        GridViewRow row = ctl.NamingContainer as GridViewRow;

        //获取当前的行数
        int index = row.RowIndex;

        // Data key 0 is the id used in the redirects and key 1 is the condition expression. The
        // gate compares ids in that expression with the lblID labels of the grid rows.
        string activityID = gvActivitys.DataKeys[index].Values[0].ToString();
        string conditionID = gvActivitys.DataKeys[index].Values[1].ToString();
        string result = "";   //用于用户学习课程或线下课,完成考试和作业的结果
        // Only the enter command does anything. Other command names fall through with no effect.
        if (e.CommandName.ToLower().Equals("enter"))//前提是用户是能点击它
        {
            bool flag = true;
            //进入, 判断是否能进入
            if (conditionID != "" && conditionID != "0")
            {
                // The expression is copied into a char array. Non-digit characters such as
                // brackets, $ and | are kept as they are, and each run of digits is a condition id
                // replaced by "true" or "false". Example: "(5$12)|13" becomes "(true$false)|true"
                // when conditions 5 and 13 pass and 12 fails.
                string strCondition = conditionID;
                char[] c = new char[strCondition.Length];
                for (int i = 0; i < strCondition.Length; i++)
                {
                    c[i] = char.Parse(strCondition.Substring(i, 1));
                }
                string cResult = "";
                for (int i = 0; i < c.Length; i++)
                {
                    if (!char.IsNumber(c[i]))
                    {
                        cResult = cResult + c[i].ToString();
                    }
                    else
                    {
                        string cIDResult = "";
                        // The inner loop reads the whole digit run and leaves i on its last digit,
                        // so the outer i++ resumes at the character after the id.
                        for (int j = i; j < c.Length; j++)
                        {
                            if (char.IsNumber(c[j]))
                            {
                                cIDResult = cIDResult + c[j];
                                i = j;
                            }
                            else
                            {
                                i = j - 1;
                                break;
                            }
                        }

                        //获取条件内容
                        Conditions conditions = ConditionsBFL.Instance.GetConditions(int.Parse(cIDResult));
                        // The result is read from lblResult in the grid row whose lblID equals the
                        // condition's activity id. If no row matches, result keeps the previous
                        // lookup's value, and it is empty before the first match.
                        foreach (GridViewRow r in gvActivitys.Rows)
                        {
                            Label lbl = (Label)r.FindControl("lblID");
                            if (lbl.Text == conditions.ActivityID.ToString())
                            {
                                Label lblResult = (Label)r.FindControl("lblResult");
                                result = lblResult.Text;
                                break;
                            }
                        }
                        // A condition passes when GreaterEqual <= result < LessThan, and with an
                        // empty LessThan only the lower bound counts. Example: GreaterEqual 60 and
                        // LessThan 90 let 75 pass and fail 90.
                        if (conditions.LessThan != "")
                        {
                            if ((int.Parse(result) >= int.Parse(conditions.GreaterEqual)) && (int.Parse(result) < int.Parse(conditions.LessThan)))
                            {
                                cIDResult = "true";
                            }
                            else
                            {
                                cIDResult = "false";
                            }
                        }
                        else
                        {
                            if ((int.Parse(result) >= int.Parse(conditions.GreaterEqual)))
                            {
                                cIDResult = "true";
                            }
                            else
                            {
                                cIDResult = "false";
                            }
                        }
                        cResult = cResult + cIDResult;
                    }
                }
                // A false result refuses entry and shows the required conditions instead.
                flag = Common.ChangeRelation(cResult);
                if (!flag)
                {
                    //还没达到进入的要求
                    //显示具体需要达到的条件
                    string planID = int.Parse(Request.QueryString["Id"]).ToString();
                    // The third data key is the activity id used to find this plan's condition
                    // sets. These are joined to the plan's undeleted activities, so a set whose
                    // activity is deleted is left out.
                    string activityId = gvActivitys.DataKeys[index].Values[2].ToString();//扩展集自己活动的ID
                    IList<ConditionSet> isList = ConditionSetBFL.Instance.GetConditionSetList(" and PlanID=" + planID
                        + " and activityid=" + activityId);
                    IList<Activity> iaList = ActivityBFL.Instance.GetActivityList(" and PlanID=" + planID + " and Deleted=0 ");
                    var list = from s in isList
                               join a in iaList on s.ActivityID equals a.ID
                               select new { s.ID, s.ActivityID, a.Name, a.Type, s.Condition, s.LastWriteTime };
                    string conditionStr = "";
                    string conditionTip = "";
                    foreach (var l in list)
                    {
                        // Gives the comma-separated condition ids of this set. The loop below
                        // walks them in the same order the ids appear in the expression.
                        string condition = GetCondition(l.Condition);
                        string[] cons = null;
                        if (condition != "")
                        {
                            cons = condition.Split(',');
                        }

                        conditionStr = Regex.Replace(l.Condition, "\\d+", "\u0001$0\u0002");

                        // Each id is looked up again to build its tip text from the activity name
                        // and bounds.
                        for (int i = 0; i < cons.Length; i++)
                        {
                            //获取条件
                            Conditions conditions = ConditionsBFL.Instance.GetConditions(int.Parse(cons[i].ToString()));
                            Activity activity = ActivityBFL.Instance.GetActivity(conditions.ActivityID.Value);
                            if (activity.Type.ToString() == "1")
                            {
                                //学习
                                conditionTip = "学习【" + activity.Name + "】时间需大于" + conditions.GreaterEqual + "分钟；\\n";
                                if (conditions.LessThan != "")
                                {
                                    conditionTip = conditionTip + "小于" + conditions.LessThan + "分钟；";
                                }

                                // $ becomes the "and" word and | the "or" word, each followed by
                                // an escaped newline. The marked id is replaced by the
                                // study-minutes tip for type 1 or the exam-score tip for type 2.
                                // For other types the bare id is left and only its markers are
                                // removed.
                                conditionStr = conditionStr.Replace("$", "并且\\n").Replace("|", "或者\\n").Replace("\u0001" + cons[i].ToString() + "\u0002", conditionTip);
                            }
                            if (activity.Type.ToString() == "2")
                            {
                                //考试
                                conditionTip = "考试【" + activity.Name + "】分数需大于" + conditions.GreaterEqual + "分；\\n";
                                if (conditions.LessThan != "")
                                {
                                    conditionTip = conditionTip + "小于" + conditions.LessThan + "分；";
                                }
                                conditionStr = conditionStr.Replace("$", "并且\\n").Replace("|", "或者\\n").Replace("\u0001" + cons[i].ToString() + "\u0002", conditionTip);

                            }

                        }
                        // conditionStr is rebuilt for each set, so the message carries the text of
                        // the last set in the list.
                        conditionStr = conditionStr.Replace("\u0001", "").Replace("\u0002", "");
                    }

                    Js.InfoArtMsg(this, "您还未达到进入此活动的要求！\\n" + conditionStr);
                    // Returning here keeps the redirect switch from running after a refusal.
                    return;
                }

            }
            //进入
            switch (e.CommandArgument.ToString())
            {
                // CommandArgument carries the activity type. Type 1 goes to course learning with
                // the plan id as pid, 2 to the online exam and 3 to homework. Type 4 has no case,
                // and its button is hidden in RowDataBound.
                case "1":
                    Response.Redirect("../Learn/LearnCourse.aspx?Id=" + activityID + "&type=3" + "&pid=" + Request.QueryString["Id"]);
                    break;
                case "2":
                    Response.Redirect("../Exam/OnLineExamPlan.aspx?ExamID=" + activityID);
                    break;
                case "3":
                    Response.Redirect("../Exam/OnLineHomeWork.aspx?ExamID=" + activityID);
                    break;
            }
        }

    }

    /// <summary>
    /// 从扩展集分解出条件ID，并得到字符串，格式为(5$12)|13,,5,12,13
    /// </summary>
    /// <param name="strConditionSet"></param>
    private string GetCondition(string strConditionSet)
    {
        // Collects every digit run of the expression into a comma-separated list, skipping
        // operators and brackets. Example: "(5$12)|13" returns "5,12,13", and an expression with
        // no digits returns "". The digit-run loop works as in the enter gate.
        char[] c = new char[strConditionSet.Length];
        for (int i = 0; i < strConditionSet.Length; i++)
        {
            c[i] = char.Parse(strConditionSet.Substring(i, 1));
        }

        string cResult = "";
        for (int i = 0; i < c.Length; i++)
        {
            if (char.IsNumber(c[i]))
            {
                //如果是数字
                string cIDResult = "";
                for (int j = i; j < c.Length; j++)
                {
                    if (char.IsNumber(c[j]))
                    {
                        cIDResult = cIDResult + c[j];
                        i = j;
                    }
                    else
                    {
                        i = j - 1;
                        break;
                    }
                }
                // Only ids after the first get a leading comma.
                if (cResult != "")
                {
                    cResult = cResult + "," + cIDResult;
                }

                else
                {
                    cResult = cResult + cIDResult;
                }
            }
        }
        return cResult;
    }

    protected void gvActivitys_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            //如果进入方式类型是课程
            //显示是学习时间，格式是##分钟
            //如果是考试或作业，格式是考试成功*分,考试失败!*分,考试成绩不及格!*分
            Label lblActivityID = (Label)e.Row.Cells[0].FindControl("lblActivityID");
            // This label's text serves as the condition set id. A value of "0" marks the activity
            // as restricted below, as does a state of "0".
            string conditionSetId = lblActivityID.Text.Trim();
            Label lblProgress = (Label)e.Row.Cells[3].FindControl("lblProgress");
            Label lblResult = (Label)e.Row.Cells[3].FindControl("lblResult");


            Label lblState = (Label)e.Row.Cells[0].FindControl("lblState");
            string state = lblState.Text.Trim();//活动受限标识

            // The second cell holds the numeric activity type, which the switch replaces with its
            // display name.
            int type = int.Parse(e.Row.Cells[1].Text.Trim());

            //身份类型  课程，进入按钮“去学习”，完成程度是总学习时间##分钟
            //考试，作业。进入按钮“去考试，做作业”，完成程度是考试成功* 分，考试失败！！分，考试成绩不及格！！分
            LinkButton ibtnActivity = (LinkButton)e.Row.Cells[4].FindControl("ibtnActivity");
            switch (type)
            {
                case 1:
                    e.Row.Cells[1].Text = "学习";
                    ibtnActivity.Text = "去学习";
                    // For type 1 the result is study minutes. Types 2 to 4 go through GetMark, so
                    // their result shows as points or the not-taken label.
                    lblProgress.Text = lblResult.Text + "分钟";
                    break;

                case 2:
                    e.Row.Cells[1].Text = "考试";
                    ibtnActivity.Text = "去考试";
                    lblProgress.Text = GetMark(lblResult.Text.ToString());
                    break;
                case 3:
                    e.Row.Cells[1].Text = "作业";
                    ibtnActivity.Text = "做作业";
                    lblProgress.Text = GetMark(lblResult.Text.ToString());
                    break;
                case 4:
                    e.Row.Cells[1].Text = "线下";
                    ibtnActivity.Visible = false;
                    lblProgress.Text = GetMark(lblResult.Text.ToString());
                    break;
            }
            //受限活动
            if (state == "0" || conditionSetId == "0")
            {
                ibtnActivity.Text = "该活动受限";
                ibtnActivity.Enabled = false;
            }
        }

    }
    /// <summary>
    /// "-1" is the only special value and shows the not-taken label. Any other text, including an
    /// empty one, gets the points suffix.
    /// </summary>
    private static string GetMark(string result)
    {
        string descrip;
        if (result == "-1")
        {
            descrip = "未考试";

        }
        else
        {
            descrip = result + "分";
        }
        return descrip;
    }
    protected void btnReturn_Click(object sender, EventArgs e)
    {   //返回到未完成学习计划页面
        Response.Redirect("PersonalPlans.aspx");
    }
}
