/*
 * Configures how a plan's activities form a completion flow, stored in the plan's StepType: 1
 * shows a list of plan finish conditions, 2 builds and shows a single line "A" of steps, and 3
 * only records the type. Page_Load reads the plan named by the planid query value, keeps it in
 * ViewState and calls rbtnFool_CheckedChanged, which all three radio buttons share. Choosing a
 * type other than the stored one deletes the plan's step set before the new mode is applied. For
 * type 2, AutoSetSingleStep creates one condition, one condition set and one step per course or
 * exam activity, and each step is chained to the previous position's condition. The up/down
 * commands swap neighbouring steps, and both panels render conditions as threshold text.
 */
using System;
using System.Data;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using LMS.Model;
using System.Collections.Generic;

public partial class Plan_PlanStepIntro : System.Web.UI.Page
{
    //步骤总个数
    int intStepCount = 0;
    
    /// <summary>
    /// Runs on every request: the hidden button and the confirm prompts are set up each time, while
    /// loading the plan and choosing a radio button happen only on the first request.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The button is hidden but still rendered, so a postback can still raise btnBindData_Click
        // to refresh whichever panel is active.
        btnBindData.Style["display"] = "none";
        // The prompt warns that changing the flow type resets every configured condition;
        // returning false when the user cancels stops the click, so the type is not switched.
        rbtnFool.Attributes.Add("onclick ", "if(confirm( '" + "修改流程类型将会重置当前设置的所有条件！，您确认继续吗？" + " ')){" + "}" + "else{return   false} ");
        rbtnSingle.Attributes.Add("onclick ", "if(confirm( '" + "修改流程类型将会重置当前设置的所有条件！，您确认继续吗？" + " ')){" + "}" + "else{return   false} ");
        rbtnMuti.Attributes.Add("onclick ", "if(confirm( '" + "修改流程类型将会重置当前设置的所有条件！，您确认继续吗？" + " ')){" + "}" + "else{return   false} ");
        if (!IsPostBack)
        {
            // planid must be present and numeric, or int.Parse throws.
            Plan plan = PlanBFL.Instance.GetPlan(int.Parse(Request.QueryString["planid"].ToString()));
            if (plan != null)
            {
                // The plan is cached in ViewState so that on later postbacks the shared handler
                // can compare the stored StepType with the newly checked type.
                ViewState["plan"] = plan;
                if (plan.StepType == 1)
                {
                    rbtnFool.Checked = true;
                }
                if (plan.StepType == 2)
                {
                    rbtnSingle.Checked = true;
                }
                if (plan.StepType == 3)
                {
                    rbtnMuti.Checked = true;
                }
            }
            else
            {
                // With no plan found, the single-line type is preselected.
                rbtnSingle.Checked = true;
            }
            // Called directly to render the panel for the preselected type. When the plan exists
            // its StepType already matches the checked button, so nothing is deleted on first
            // load.
            rbtnFool_CheckedChanged(this, null);
        }
    }

    /// <summary>
    /// Shared handler for the three flow-type radio buttons. Each branch compares plan.StepType
    /// with the chosen type before overwriting it, so the step set is deleted only when the type
    /// really changes; the plan is then cached again and saved through UpdatePlan.
    /// </summary>
    protected void rbtnFool_CheckedChanged(object sender, EventArgs e)
    {
        Plan plan = (Plan)ViewState["plan"];
        if (rbtnFool.Checked)
        {
            rbtnMuti.Checked = false;
            rbtnSingle.Checked = false;
            if (plan.StepType != 1)
            {
                PlanStepBFL.Instance.DeletePlanStepSet(plan.PlanID.ToString());
                PlanBFL.Instance.UpdateState(int.Parse(Request.QueryString["planid"].ToString()), 0);
                plan.State = 0;

            }

            PaneldlStep.Visible = false;
            PanelFinishCon.Visible = true;
            BindFinishCon();

            plan.StepType = 1;

        
        }
        if (rbtnSingle.Checked)
        {
            rbtnMuti.Checked = false;
            rbtnFool.Checked = false;
            // Here only the step set is cleared; unlike the first branch, the plan state is left
            // as it was.
            if (plan.StepType != 2)
            {                
                PlanStepBFL.Instance.DeletePlanStepSet(plan.PlanID.ToString());
            }
            PaneldlStep.Visible = true;
            PanelFinishCon.Visible = false;
            // AutoSetSingleStep must run before BindSingleStep so the list shows any steps it has
            // just regenerated.
            AutoSetSingleStep();
            BindSingleStep();

            plan.StepType = 2;
        }

        // Type 3 only clears the old step set and records the type; neither panel's visibility is
        // changed here.
        if (rbtnMuti.Checked)
        {
            rbtnSingle.Checked = false;
            rbtnFool.Checked = false;
            if (plan.StepType != 3)
            {
                PlanStepBFL.Instance.DeletePlanStepSet(plan.PlanID.ToString());
            }
            plan.StepType = 3;
        }
        // Writing the plan back keeps the new StepType for the next postback's comparison.
        ViewState["plan"] = plan;
        PlanBFL.Instance.UpdatePlan(plan);
    }

    /// <summary>
    /// 自动为单线流程填充所有的数据
    /// </summary>
    private void AutoSetSingleStep()
    {
        //先判断当前A组织下关联的活动数量与配置的流程的数量是否相同
        IList<PlanStep> lstStep = PlanStepBFL.Instance.GetPlanStepList(" and planid=" + int.Parse(Request.QueryString["planid"].ToString()) + " and linecode='A' ");
        // The rebuild is triggered when the number of line "A" steps differs from the number of
        // non-deleted course and exam activities. Any add or delete of one changes the count, so the whole
        // chain is regenerated from scratch.
        IList<Activity> lstAct = ActivityBFL.Instance.GetActivityList(" and planid=" + int.Parse(Request.QueryString["planid"].ToString()) + " and deleted=0");
        
        // needrefresh records that the steps were just deleted, because lstStep still holds the
        // old rows and its count can no longer signal a rebuild.
        bool needrefresh = false;
        // Example: 3 line A steps against 4 course/exam activities triggers a full delete; 3
        // against 3 leaves the steps untouched.
        if (lstStep.Count != lstAct.Count(a => a.Type == (int)ActivityType.Course || a.Type == (int)ActivityType.Exam))//如果不同则先清空所有关联的数据
        {
            PlanStepBFL.Instance.DeletePlanStepSet(Request.QueryString["planid"].ToString());
            needrefresh = true;
        }

        // An empty step list is built even when the counts match; that happens only when there are
        // no course or exam activities, so the loop then adds nothing.
        if (lstStep.Count == 0 || needrefresh)//如果关联的数据等于0，插入所有的关联数据
        {
             // Activities are read again after the deletion, with the same plan and deleted=0
             // filter.
             lstAct = ActivityBFL.Instance.GetActivityList(" and planid=" + int.Parse(Request.QueryString["planid"].ToString()) + "  and deleted=0");
            // Ordering by Type fixes the flow order: activities are grouped by ascending type
            // code, and each step's sort is its position plus one.
            List<Activity> lstActivity = lstAct.OrderBy(a => a.Type).ToList();
            // arrCon[i] receives the condition id created at position i so that position i+1 can
            // link to it; positions holding other activity types keep the array's default of 0.
            int[] arrCon = new int[lstActivity.Count];///定义一个数组，用于存放前一个条件的ID，也就是出度的条件
            //注意下面的for循环中遍历的是直接关联的活动
            for (int i = 0; i < lstActivity.Count; i++)
            {
                // Course branch: one condition, an optional condition set and one step are stored,
                // in that order, because each later record needs the id of the earlier one.
                if (lstActivity[i].Type == (int)ActivityType.Course)
                {
                    Course course = CourseBFL.Instance.GetCourse((int)lstActivity[i].ActivityID);//子活动，需判断活动类型
                    //首先添加完成条件ID
                    Conditions conditions = new Conditions();
                    conditions.ActivityID = lstActivity[i].ID;
                    conditions.ActivityType = lstActivity[i].Type;
                    // Only the last list position gets the finish condition type, and every
                    // earlier position gets the course condition type; the up/down commands swap
                    // these types when the last step moves.
                    if (i == lstActivity.Count - 1)
                    {
                        conditions.ConditionType = (int)ConditionType.FinishCon;
                    }
                    else
                    {
                        conditions.ConditionType = (int)ConditionType.CourseCon;
                    }
                    
                    // The required learning time defaults to 5 when the course is not found,
                    // otherwise it is the course's Minutes. An empty LessThan means no upper
                    // bound, which the display code shows as an at-least threshold.
                    conditions.GreaterEqual = "5";

                    if (course != null)
                        conditions.GreaterEqual = course.Minutes.ToString();
                    conditions.LessThan = "";
                    conditions.LastWriteTime = DateTime.Now;
                    conditions.PlanID = int.Parse(Request.QueryString["planid"].ToString());
                    // The returned id is used both by this step and, through arrCon, by the next
                    // position's condition set.
                    int conditionid = ConditionsBFL.Instance.AddConditionsReturnId(conditions);
                    arrCon[i] = conditionid;

                    //添加完活动条件ID后需要添加流程阶段的PLan_Step
                    PlanStep stepactivitycourse = new PlanStep();
                    // Each step gets a new GUID key; LineCode "A" is the line that
                    // AutoSetSingleStep counts when deciding whether to rebuild.
                    stepactivitycourse.ID = Guid.NewGuid().ToString();
                    stepactivitycourse.LineCode = "A";
                    stepactivitycourse.LineName = "";
                    stepactivitycourse.PlanId = int.Parse(Request.QueryString["planid"].ToString());
                    stepactivitycourse.sort = (i + 1);
                    stepactivitycourse.StepActivity = lstActivity[i].ID;
                    stepactivitycourse.StepConditionId = conditionid;
                    //条件和活动之间的条件ID
                    //如果是第一个活动，区间ID设为0
                    if (i == 0)
                    {
                        stepactivitycourse.StepConitionSetId = 0;
                    }
                    else
                    {
                        // A condition set is stored whose Condition is the previous position's
                        // condition id, linking this step to the one before it. Example: a course
                        // then an exam get conditions 11 and 12; the exam's step gets a condition
                        // set with Condition "11".
                        ConditionSet conSet = new ConditionSet();
                        conSet.ActivityID = lstActivity[i].ID;
                        conSet.Condition = arrCon[i - 1].ToString();
                        conSet.LastWriteTime = DateTime.Now;
                        conSet.PlanID = int.Parse(Request.QueryString["planid"].ToString());
                        int conSetId = ConditionSetBFL.Instance.AddConditionSetReturnId(conSet);
                        stepactivitycourse.StepConitionSetId = conSetId;
 
                    }
                    PlanStepBFL.Instance.AddPlanStep(stepactivitycourse);
                }

                // Exam branch: same sequence as the course branch, with the threshold taken from
                // the exam setting instead.
                if (lstActivity[i].Type == (int)ActivityType.Exam)
                {
                    PlanExamSet exam = ExemOptionsSettingBFL.Instance.GetPlanExamSet((int)lstActivity[i].ActivityID);
                    //首先添加完成条件ID
                    Conditions conditions = new Conditions();
                    conditions.ActivityID = lstActivity[i].ID;
                    conditions.ActivityType = lstActivity[i].Type;
                    if (i == lstActivity.Count - 1)
                    {
                        conditions.ConditionType = (int)ConditionType.FinishCon;
                    }
                    else
                    {
                        conditions.ConditionType = (int)ConditionType.CourseCon;
                    }

                    // The required score defaults to 60 when no exam setting is found, otherwise
                    // it is the setting's PassMark.
                    conditions.GreaterEqual = "60";

                    if (exam != null)
                        conditions.GreaterEqual = exam.PassMark.ToString();
                    conditions.LessThan = "";
                    conditions.LastWriteTime = DateTime.Now;
                    conditions.PlanID = int.Parse(Request.QueryString["planid"].ToString());
                    int conditionid = ConditionsBFL.Instance.AddConditionsReturnId(conditions);
                    arrCon[i] = conditionid;

                    //添加完活动条件ID后需要添加流程阶段的PLan_Step
                    PlanStep stepactivitycourse = new PlanStep();
                    stepactivitycourse.ID = Guid.NewGuid().ToString();
                    stepactivitycourse.LineCode = "A";
                    stepactivitycourse.LineName = "";
                    stepactivitycourse.PlanId = int.Parse(Request.QueryString["planid"].ToString());
                    stepactivitycourse.sort = (i + 1);
                    stepactivitycourse.StepActivity = lstActivity[i].ID;
                    stepactivitycourse.StepConditionId = conditionid;
                    //条件和活动之间的条件ID
                    //如果是第一个活动，区间ID设为0
                    if (i == 0)
                    {
                        stepactivitycourse.StepConitionSetId = 0;
                    }
                    else
                    {
                        ConditionSet conSet = new ConditionSet();
                        conSet.ActivityID = lstActivity[i].ID;
                        conSet.Condition = arrCon[i - 1].ToString();
                        conSet.LastWriteTime = DateTime.Now;
                        conSet.PlanID = int.Parse(Request.QueryString["planid"].ToString());
                        int conSetId = ConditionSetBFL.Instance.AddConditionSetReturnId(conSet);
                        stepactivitycourse.StepConitionSetId = conSetId;

                    }
                    PlanStepBFL.Instance.AddPlanStep(stepactivitycourse);
                }
            }
 
        }
        
    }

    /// <summary>
    /// intStepCount must be set before DataBind because dlStep_ItemDataBound compares each row's
    /// step number with it. The count is also kept in ViewState, because the field starts at 0 on
    /// every new request and the up/down commands read the count from there.
    /// </summary>
    private void BindSingleStep()
    {
        DataTable dt = PlanStepBFL.Instance.GetPlanStepInfo(Request.QueryString["planid"].ToString());
        intStepCount = dt.Rows.Count;
        this.ViewState["totalstepnum"] = dt.Rows.Count;
        dlStep.DataSource = dt;
        dlStep.DataBind();
    }

    /// <summary>
    /// Shows the plan's conditions with condition type 2. The inner join with non-deleted
    /// activities drops conditions whose activity was deleted and supplies each activity's name.
    /// </summary>
    private void BindFinishCon()
    {
        //绑定之前先验证当前计划活动是否已发生变化
        IList<Conditions> lstCon = ConditionsBFL.Instance.GetConditionsList(" and planid=" + int.Parse(Request.QueryString["planid"].ToString()) + " and conditiontype=2");//查询完成条件列表
        IList<Activity> lstAct = ActivityBFL.Instance.GetActivityList(" and PlanID=" + int.Parse(Request.QueryString["planid"].ToString()) + " and Deleted=0");
        var ie = from c in lstCon
                join a in lstAct
                on c.ActivityID equals a.ID
                select new
                {
                    Conid = c.ID,
                    ActivityID = c.ActivityID,
                    ActivityType = c.ActivityType,
                    ActivityName = a.Name,
                    GreaterEqual = c.GreaterEqual,
                    LessThan = c.LessThan,
                    ConType = c.ConditionType
                };

        var lstCondition = ie.ToList();
        IList<Conditions> lst = new List<Conditions>();
        // Each joined row is copied into a new Conditions object so the DataList can bind to
        // Filter, the readable form of the threshold.
        for (int i = 0; i < lstCondition.Count(); i++)
        {
            Conditions con = new Conditions();
            con.ID = lstCondition[i].Conid;
            con.ActivityID = lstCondition[i].ActivityID;
            con.ActivityType = lstCondition[i].ActivityType;
            con.ConditionType = lstCondition[i].ConType;
            con.GreaterEqual = lstCondition[i].GreaterEqual;
            con.LessThan = lstCondition[i].LessThan;
            string splittext = "";
            string unittext = "";
            // Course conditions are worded as learning time in minutes; any other activity type is
            // worded as a score in points.
            if (lstCondition[i].ActivityType == (int)ActivityType.Course)
            {
                splittext = "的学习时间";
                unittext = "分钟";
            }
            else
            {
                splittext = "的成绩分数";
                unittext = "分";
            }
            // An empty LessThan gives only the lower bound. Otherwise a "less than" bound in the
            // same unit is appended, e.g. a score of at least 60 and less than 90.
            if (string.IsNullOrEmpty(lstCondition[i].LessThan))
            {
                
                con.Filter = "【" + Common.CutString(lstCondition[i].ActivityName, 20) + "】" + splittext + "大于等于" + lstCondition[i].GreaterEqual.ToString() + unittext;
            }
            else
            {
                con.Filter = "【" + Common.CutString(lstCondition[i].ActivityName, 20) + "】" + splittext + "大于等于" + lstCondition[i].GreaterEqual.ToString() + unittext + "小于" + lstCondition[i].LessThan.ToString() + unittext ;
            }
            lst.Add(con);
        }
        dlFinishCon.DataSource = lst;
        dlFinishCon.DataBind();
    }
    /// <summary>
    /// Parsing and reprinting planid lets only a numeric value into the URL. contype=2 asks
    /// AddStepCon for a new plan finish condition, and the window is opened through the client
    /// showEditCon function.
    /// </summary>
    protected void btnAddPlanFinishCon_Click(object sender, EventArgs e)
    {
        //打开建立条件窗口
        string pageurl = "AddStepCon.aspx?planid=" + int.Parse(Request.QueryString["planid"].ToString()).ToString() + "&contype=2";
        Js.RegisterStartupScript(this, "showEditCon('" + pageurl + "');");
    }
    protected void dlFinishCon_ItemCommand(object source, DataListCommandEventArgs e)
    {
        // CommandArgument holds the condition id. The plan state is reset to 0 after removal, and
        // the list is rebound so the removed row disappears.
        if (e.CommandName.ToLower() == "removefinishcon")
        {
            ConditionsBFL.Instance.DeleteConditions(int.Parse(e.CommandArgument.ToString()));
            PlanBFL.Instance.UpdateState(int.Parse(Request.QueryString["planid"].ToString()), 0);
            Js.InfoArtMsg(this, "移除计划完成条件成功！", "succeed");
            BindFinishCon();
            

        }
    }
    
    /// <summary>
    /// 名称有变更，活动代表组织，节点代表活动
    /// 绑定数据时将之前节点间的关系也查询出来
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void dlStep_ItemDataBound(object sender, DataListItemEventArgs e)
    {
        // Only data rows carry the template labels; header and footer items are skipped.
        if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
        {
            string actname = ((Label)e.Item.FindControl("lblActName")).Text;
            string acttype = ((Label)e.Item.FindControl("lblActivityType")).Text;
            string lessthan = ((Label)e.Item.FindControl("lblLessThan")).Text;
            string greaterequal = ((Label)e.Item.FindControl("lblGreaterEqual")).Text;
            // lblStepNum must hold an integer or int.Parse throws.
            int stepnum = int.Parse(((Label)e.Item.FindControl("lblStepNum")).Text);
            Label lblCon = (Label)e.Item.FindControl("lblCon");
            string splittext = "";
            string unittext = "";
            // Type code "1" is worded as learning time in minutes; anything else is worded as a
            // score.
            if (acttype == "1")
            {
                splittext = "的学习时间";
                unittext = "分钟";
            }
            else
            {
                splittext = "的成绩分数";
                unittext = "分";
            }
            if (lessthan == "")
            {
                lblCon.Text = "【" + Common.CutString(actname, 20) + "】" + splittext + "大于等于" + greaterequal + unittext;
            }
            else
            {
                lblCon.Text = "【" + Common.CutString(actname, 20) + "】" + splittext + "大于等于" + greaterequal + unittext + "小于" + lessthan + unittext; 
            }

            // intStepCount is the count set in BindSingleStep; on a bind not started there it is
            // 0.
            if (intStepCount == stepnum)//最后一个
            {
                ((Image)e.Item.FindControl("imgStepImg")).ImageUrl = "../images/stop.gif";
            }
        }
    }
    protected void dlStep_ItemCommand(object source, DataListCommandEventArgs e)
    {
        // For editcon the CommandArgument is a condition id, passed as conid to the AddStepCon
        // editor.
        if (e.CommandName.ToLower() == "editcon")
        {
            //打开编辑窗口编辑条件
            string pageurl = "AddStepCon.aspx?planid=" + int.Parse(Request.QueryString["planid"].ToString()).ToString() + "&conid=" + e.CommandArgument.ToString();
            Js.RegisterStartupScript(this, "showEditCon('" + pageurl + "');");
        }

        if (e.CommandName.ToLower() == "up")//向上箭头
        {
            // The first row has nothing above it to swap with.
            if (e.Item.ItemIndex == 0)//在第一行向上无效
            {
                return;
            }
            // DataKeys follow the bound row order, which is taken to match the sort order, so the
            // previous key is the neighbour to swap with.
            string upstepid = dlStep.DataKeys[e.Item.ItemIndex - 1].ToString();//向上移动时与他交换的行步骤ID
            PlanStep stepup = PlanStepBFL.Instance.GetPlanStep(upstepid);//获得上面一个活动
            PlanStep stepdown = PlanStepBFL.Instance.GetPlanStep(e.CommandArgument.ToString());
            // When the step being moved up is the last one, the two steps' conditions exchange
            // ConditionType so the finish type stays on whichever step ends up last. Example: with
            // 3 steps, moving sort 3 up gives it sort 2, and its type passes to the former sort 2
            // step, now sort 3.
            if (int.Parse(this.ViewState["totalstepnum"].ToString()) == stepdown.sort)
            {
                Conditions conupstep = ConditionsBFL.Instance.GetConditions((int)stepdown.StepConditionId);
                Conditions conDownstep = ConditionsBFL.Instance.GetConditions((int)stepup.StepConditionId);
                int? temp = conupstep.ConditionType;
                conupstep.ConditionType = conDownstep.ConditionType;
                conDownstep.ConditionType = temp;
                ConditionsBFL.Instance.UpdateConditions(conupstep);
                ConditionsBFL.Instance.UpdateConditions(conDownstep);
            }
            //步骤进行交换 采用swap交换，交换条件ID，交换排序，交换各字段
            //交换条件区间的ID
            int? swapid = 0;
            // Only the condition-set id and sort are exchanged; each step keeps its own activity
            // and condition id.
            swapid = stepdown.StepConitionSetId;
            stepdown.StepConitionSetId = stepup.StepConitionSetId;
            stepup.StepConitionSetId = swapid;

            int? swapsort = 0;
            swapsort = stepdown.sort;
            stepdown.sort = stepup.sort;
            stepup.sort = swapsort;

            //向下的活动ID，向上与向下交换ID，交换排序，交换条件区间ID。

            PlanStepBFL.Instance.UpdatePlanStep(stepdown);
            PlanStepBFL.Instance.UpdatePlanStep(stepup);
            // Rebinding reloads the new order and refreshes intStepCount and totalstepnum.
            this.BindSingleStep();
        }

        if (e.CommandName.ToLower() == "down")//向下箭头
        {
            // The last row cannot move down; the row count comes from the most recent
            // BindSingleStep.
            if (e.Item.ItemIndex == int.Parse(this.ViewState["totalstepnum"].ToString()) - 1)//在最后一个行向下无效
            {
                return;
            }
            string downstepid = dlStep.DataKeys[e.Item.ItemIndex + 1].ToString();//向下移动时与他交换的行步骤ID
            PlanStep stepdown = PlanStepBFL.Instance.GetPlanStep(downstepid);//获得下面一个活动
            PlanStep stepup = PlanStepBFL.Instance.GetPlanStep(e.CommandArgument.ToString());
            // Here the row below is the last step, so the same ConditionType exchange is done as
            // in the up case.
            if (int.Parse(this.ViewState["totalstepnum"].ToString()) == stepdown.sort)
            {
                Conditions conupstep = ConditionsBFL.Instance.GetConditions((int)stepup.StepConditionId);
                Conditions conDownstep = ConditionsBFL.Instance.GetConditions((int)stepdown.StepConditionId);
                int? temp = conupstep.ConditionType;
                conupstep.ConditionType = conDownstep.ConditionType;
                conDownstep.ConditionType = temp;
                ConditionsBFL.Instance.UpdateConditions(conupstep);
                ConditionsBFL.Instance.UpdateConditions(conDownstep);
            }
            //步骤进行交换 采用swap交换，交换条件ID，交换排序，交换各字段
            //交换条件区间的ID
            int? swapid = 0;
            swapid = stepup.StepConitionSetId;
            stepup.StepConitionSetId = stepdown.StepConitionSetId;
            stepdown.StepConitionSetId = swapid;

            int? swapsort = 0;
            swapsort = stepup.sort;
            stepup.sort = stepdown.sort;
            stepdown.sort = swapsort;

            //向下的活动ID，向上与向下交换ID，交换排序，交换条件区间ID。

            PlanStepBFL.Instance.UpdatePlanStep(stepup);
            PlanStepBFL.Instance.UpdatePlanStep(stepdown);
            this.BindSingleStep();
        }

    }
    /// <summary>
    /// Refreshes the active panel; type 3 has no panel to bind here.
    /// </summary>
    protected void btnBindData_Click(object sender, EventArgs e)
    {
        if (rbtnFool.Checked)
        {
            BindFinishCon();
        }
        if (rbtnSingle.Checked)
        {
            BindSingleStep();
        }
    }
}
