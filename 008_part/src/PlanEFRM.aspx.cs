/*
 * Runs a four-step wizard that creates or edits a training plan: its basic fields, its activities,
 * the pass conditions on those activities, and per-activity condition sets built from those
 * conditions. The hidden field hidePlanID holds the plan key, with "0" meaning not yet saved, and
 * every step reads it to scope its queries. ViewState carries the loaded entities for update
 * paths, plus counts and ID lists (ActivityCount, ConditionsCount, activityIDS,
 * SetConditionsCount) that gate wizard navigation and selectors. A condition set is a string of
 * condition IDs joined by '$' or '|', or two such groups in parentheses with a relation character
 * between them. ddlSelectConditionsDataBind builds select rows from hidden row counters, fills
 * them from that string and writes the current selection back into hideConditionSetString.
 */
using System;
using System.Data;
using System.Web;
using System.Linq;
using System.Configuration;
using System.Collections;
using System.Collections.Generic;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using LMS.Model;

public partial class Plan_PlanEFRM : LMS.PageBase
{
    /// <summary>
    /// 页面加载
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The right check runs on every request, postbacks included, so a user without the right
        // is redirected before any binding or event handler runs.
        if (!CheckRight("PlanSEE"))
        {
            Response.Redirect("~/Err_NoRight.aspx");
        }

        // Lists and grids are filled only on the first request; on postbacks their contents come
        // back from view state, so the inserts in InitData are not repeated.
        if (!Page.IsPostBack)
        {
            InitData();

            // A missing Id query value opens the wizard for a new plan. Locking the state list
            // keeps the stopped value that InitData preselects until the plan exists and can be
            // checked by rblState_SelectedIndexChanged.
            if (Request.QueryString["Id"] == null)
            {
                hidePlanID.Value = "0";
                rblState.Enabled = false;
            }
            else
            {
                // The key is kept as text here. BindData and the list binders run it through
                // int.Parse, so a non-numeric Id throws on the first request.
                hidePlanID.Value = Request.QueryString["Id"].ToString();
            }
            // Order matters: BindData caches the Plan object, and the three list binders set
            // ViewState ActivityCount, ConditionsCount and activityIDS, which
            // Wizard1_ActiveStepChanged and BindActivityToSelect read later. For a new plan these
            // run with plan key 0.
            BindData();
            BindActivityList();
            BindConditionList();
            BindSetList();
        }
        // This runs on every request because event subscriptions are not kept across postbacks.
        // Both child setup controls get the page through their Count property, and their finish
        // events are wired before control events are raised.
        Page myPage = this.Page;
        SetPlanExam1.Count = myPage;
        SetHomeWork1.Count = myPage;
        SetPlanExam1.FinishPlanExamSetEvent += new FinishPlanExamSetHandler(SetPlanExam1_FinishPlanExamSetEvent);
        SetHomeWork1.FinishPlanHomeWorkSetEvent += new FinishPlanHomeWorkSetHandler(SetHomeWork1_FinishPlanHomeWorkSetEvent);

        // The client change() handler is attached on each request to the fixed first condition
        // select and to the relation list.
        ddlSelectConditions11.Attributes.Add("onchange", "change()");
        rblRelation.Attributes.Add("onclick", "change()");
    }

    /// <summary>
    /// Fills the fixed choice lists for all four steps. Every list uses numeric string values that
    /// are parsed or stored elsewhere. The plan type placeholder has value "0", which SavePlan
    /// rejects.
    /// </summary>
    private void InitData()
    {
        ddlPlanType.Items.Insert(0, new ListItem("请选择", "0"));
        DataSet ds = PlanTypeBFL.Instance.GetPlanTypeDS("");
        // With no plan types in the data, the user is shown a message that points to
        // PlanTypeLFRM.aspx instead of getting an empty list.
        if (ds.Tables[0].Rows.Count > 0)
        {
            Common.BindDropDownList(ddlPlanType, ds, "-1", "TypeID", "ParentID", "Name", -1, "");
        }
        else
        {
            SMART.Web.Tool.js.MessageBox(this.Page, "没有计划类型数据，请先添加！", "PlanTypeLFRM.aspx");
        }

        // IsCanApply defaults to yes. State defaults to stopped (value "0").
        rblIsCanApply.Items.Insert(0, new ListItem("是", "1"));
        rblIsCanApply.Items.Insert(1, new ListItem("否", "0"));
        rblIsCanApply.Items[0].Selected = true;
        rblState.Items.Insert(0, new ListItem("启用", "1"));
        rblState.Items.Insert(1, new ListItem("停用", "0"));
        rblState.Items[1].Selected = true;

        // Activity type values are fixed: 1 learning, 2 exam, 3 homework, 4 offline. The same
        // numbers drive the SetActivity branches, the grid label switches and the condition
        // threshold rules.
        dllActivityType.Items.Insert(0, new ListItem("学习", "1"));
        dllActivityType.Items.Insert(1, new ListItem("考试", "2"));
        // When the zuoye app setting is "1", the homework entry (value 3) is left out and offline
        // takes index 2. The values stay the same, so stored activity types still map correctly.
        if (System.Configuration.ConfigurationSettings.AppSettings["zuoye"] == "1")
        {
            dllActivityType.Items.Insert(2, new ListItem("线下", "4"));
        }
        else
        {
            dllActivityType.Items.Insert(2, new ListItem("作业", "3"));
            dllActivityType.Items.Insert(3, new ListItem("线下", "4"));
        }
        IList<CourseType> courseTypeList = CourseTypeBFL.Instance.GetCourseTypeList(" and deleted=0");
        ddlCourseType.DataSource = courseTypeList;
        ddlCourseType.DataTextField = "name";
        ddlCourseType.DataValueField = "typeid";
        ddlCourseType.DataBind();
        // The "all" entry has an empty value, which BindCourse treats as no type filter.
        ddlCourseType.Items.Insert(0, new ListItem("全部", ""));


        // Condition type values: 1 activity passed, 2 plan completed, 3 shared. Type 2 is left out
        // of every condition selector built for condition sets.
        ddlConditionType.Items.Insert(0, new ListItem("活动通过", "1"));
        ddlConditionType.Items.Insert(1, new ListItem("计划完成", "2"));
        ddlConditionType.Items.Insert(2, new ListItem("共用条件", "3"));
    }

    #region  Step_1 计划基本信息

    /// <summary>
    /// Loads the saved plan into the step-one form and caches the Plan object in ViewState, because
    /// the update branch of SavePlan edits that cached object rather than a fresh one.
    /// </summary>
    private void BindData()
    {
        if (hidePlanID.Value != "0")
        {
            Plan plan = PlanBFL.Instance.GetPlan(int.Parse(hidePlanID.Value));
            ViewState["Plan"] = plan;

            ddlPlanType.SelectedValue = plan.TypeID.ToString();
            txtPlanName.Text = plan.PlanName;
            txtDescrip.Text = plan.Descrip;

            // SavePlan stores fixed sentinel dates when no range is entered. When the stored value
            // prints as that sentinel, the box is shown empty so the sentinel never reaches the
            // form.
            if (plan.BeginTime.ToString() == "2000-1-1 0:00:00")
            {
                txtBeginTime.Value = "";
            }
            else
            {
                txtBeginTime.Value = plan.BeginTime.Value.ToString("yyyy-MM-dd");
            }
            if (plan.EndTime.ToString() == "2100-1-1 0:00:00")
            {
                txtEndTime.Value = "";
            }
            else
            {
                txtEndTime.Value = plan.EndTime.Value.ToString("yyyy-MM-dd");
            }
            // The SelectedValue assignments need the stored numbers to match list values set up in
            // InitData.
            rblIsCanApply.SelectedValue = plan.IsCanApply.ToString();
            txtApplyNum.Text = plan.ApplyNum.ToString();
            rblState.SelectedValue = plan.State.ToString();
        }
    }

    /// <summary>
    /// Any exception raised inside SavePlan that is not caught there, such as a parse of a
    /// non-numeric apply count or date, is reported here as one generic save failure.
    /// </summary>
    protected void btnStart_Click(object sender, EventArgs e)
    {
        try
        {
            //保存基本信息
            SavePlan();
        }
        catch
        {
            SMART.Web.Tool.js.MessageBox(this.Page, "保存计划基本信息失败！");
        }
    }

    /// <summary>
    /// Moving the step triggers Wizard1_ActiveStepChanged, which can push the index back when the
    /// target step's prerequisites are missing.
    /// </summary>
    protected void btnNext_Click(object sender, EventArgs e)
    {
        int iStepIndex = Wizard1.ActiveStepIndex;
        Wizard1.ActiveStepIndex = iStepIndex + 1;
    }

    protected void btnOn_Click(object sender, EventArgs e)
    {
        int iStepIndex = Wizard1.ActiveStepIndex;
        Wizard1.ActiveStepIndex = iStepIndex - 1;
    }

    protected void btnContinue_Click(object sender, EventArgs e)
    {
        Wizard1.ActiveStepIndex = 0;
    }

    protected void btnAchieve_Click(object sender, EventArgs e)
    {
        if (Request.QueryString["pageIndex"] != null)
        {
            Response.Redirect("PlanLFRM.aspx?pageIndex=" + Request.QueryString["pageIndex"].ToString());
        }
        else
        {
            Response.Redirect("PlanLFRM.aspx");
        }
    }

    /// <summary>
    /// Guards navigation. Nothing past step 0 opens until the plan has a key. Step 2 needs at least
    /// one activity, and step 3 also needs at least one condition of a type other than 2. The
    /// counts are the ViewState values from the last list bind, not a fresh query.
    /// </summary>
    protected void Wizard1_ActiveStepChanged(object sender, EventArgs e)
    {
        if (Wizard1.ActiveStepIndex != 0 && hidePlanID.Value == "0")
        {
            Wizard1.ActiveStepIndex = 0;
            SMART.Web.Tool.js.MessageBox(this.Page, "请先填写计划基本信息！");
            return;
        }
        switch (Wizard1.ActiveStepIndex)
        {
            case 0:
                this.BindData();
                break;
            case 1:
                ReturnActivityList();
                break;
            case 2:
                // The unboxing cast relies on BindActivityList having run on the first request,
                // which stores ActivityCount as an int.
                if ((int)ViewState["ActivityCount"] > 0)
                {
                    ReturnConditionList();
                }
                else
                {
                    Wizard1.ActiveStepIndex = 1;
                    SMART.Web.Tool.js.MessageBox(this.Page, "请先添加活动信息！");
                }
                break;
            case 3:
                if ((int)ViewState["ActivityCount"] > 0 && (int)ViewState["ConditionsCount"] > 0)
                {
                    ReturnSetList();
                }
                else
                {
                    Wizard1.ActiveStepIndex = 2;
                    SMART.Web.Tool.js.MessageBox(this.Page, "请先添加“活动通过”条件信息！");
                }
                break;
        }
    }

    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("PlanLFRM.aspx");
    }

    /// <summary>
    /// Validates the step-one form, inserts or updates the plan, then moves to the activity step.
    /// Each validation failure shows a message, focuses the field and returns without saving.
    /// </summary>
    private void SavePlan()
    {
        int iPlanType = int.Parse(ddlPlanType.SelectedValue);
        if (iPlanType == 0)
        {
            SMART.Web.Tool.js.MessageBox(this.Page, "计划类型不能为空！");
            ddlPlanType.Focus();
            return;
        }
        string strPlanName = txtPlanName.Text.Trim();
        if (strPlanName == "")
        {
            SMART.Web.Tool.js.MessageBox(this.Page, "计划名称不能为空！");
            txtPlanName.Focus();
            return;
        }

        // Without both dates the fixed sentinels are stored. Entering only one of the two dates
        // also keeps both sentinels, so a single date is dropped.
        DateTime? dtBeginTime = DateTime.Parse("2000-1-1 0:00:00");
        DateTime? dtEndTime = DateTime.Parse("2100-1-1 0:00:00");
        if (txtBeginTime.Value != "" && txtEndTime.Value != "")
        {
            dtBeginTime = DateTime.Parse(txtBeginTime.Value);
            dtEndTime = DateTime.Parse(txtEndTime.Value);
            // The start must be strictly earlier than the end; an equal start and end are rejected
            // too.
            if (dtBeginTime >= dtEndTime)
            {
                SMART.Web.Tool.js.MessageBox(this.Page, "开始时间不能大于结束时间！");
                txtBeginTime.Focus();
                return;
            }
        }
        string strDescrip = txtDescrip.Text.Trim();
        int iIsCanApply = int.Parse(rblIsCanApply.SelectedValue);
        // int.Parse throws on an empty or non-numeric apply count. The exception leaves this
        // method and is caught by btnStart_Click.
        int iApplyNum = int.Parse(txtApplyNum.Text.Trim());
        int iState = int.Parse(rblState.SelectedValue);
        DateTime now = DateTime.Now;

        // Plan names must be unique. Single quotes are doubled before the name goes into the
        // filter text. When editing, a match counts as a duplicate only if the first matching row
        // has a different planid. When creating, any match is rejected.
        DataSet dsPlan = PlanBFL.Instance.GetPlanDS("  PlanName ='" + strPlanName.Replace("'", "''") + "'");
        if (dsPlan.Tables[0].Rows.Count > 0)
        {
            if (hidePlanID.Value != "0")
            {
                if (hidePlanID.Value != dsPlan.Tables[0].Rows[0]["planid"].ToString())
                {
                    SMART.Web.Tool.js.MessageBox(this.Page, "系统中已经存在相同名字的培训计划！请修改！");
                    return;
                }
            }
            else
            {
                SMART.Web.Tool.js.MessageBox(this.Page, "系统中已经存在相同名字的培训计划！请修改！");
                return;
            }
        }
        // A key of "0" means insert. AddPlan's return value becomes the key in hidePlanID, so the
        // later steps and the ViewState-driven guards work against the new plan in the same
        // session.
        if (hidePlanID.Value == "0")
        {
            Plan planInfo = new Plan()
            {
                TypeID = iPlanType,
                PlanName = strPlanName,
                Descrip = strDescrip,
                BeginTime = dtBeginTime,
                EndTime = dtEndTime,
                IsCanApply = iIsCanApply,
                ApplyNum = iApplyNum,
                State = iState,
                Deleted = 0,
                LastWriteTime = now
            };
            try
            {
                string strPlanID = PlanBFL.Instance.AddPlan(planInfo).ToString();
                hidePlanID.Value = strPlanID;
                SMART.Web.Tool.js.MessageBox(this.Page, "新增计划成功！");
            }
            catch
            {
                SMART.Web.Tool.js.MessageBox(this.Page, "新增计划失败！");
            }
        }
        else
        {
            // The update starts from the object cached by BindData, so fields not shown on the
            // form, such as Deleted, keep their loaded values.
            Plan planInfo = (Plan)ViewState["Plan"];
            planInfo.TypeID = iPlanType;
            planInfo.PlanName = strPlanName;
            planInfo.Descrip = strDescrip;
            planInfo.BeginTime = dtBeginTime;
            planInfo.EndTime = dtEndTime;
            planInfo.IsCanApply = iIsCanApply;
            planInfo.ApplyNum = iApplyNum;
            planInfo.State = iState;
            planInfo.LastWriteTime = now;
            // The insert and update failures are both caught here, so execution continues to the
            // step change below in either case.
            try
            {
                PlanBFL.Instance.UpdatePlan(planInfo);
                SMART.Web.Tool.js.MessageBox(this.Page, "修改计划成功！");
            }
            catch
            {
                SMART.Web.Tool.js.MessageBox(this.Page, "修改计划失败！");
            }
        }

        //转入下一页
        Wizard1.ActiveStepIndex = 1;
    }

    /// <summary>
    /// Reacts when the user picks "enabled" for a saved plan. The choice is set back to stopped
    /// when any activity is still unconfigured or when the plan has no completion condition.
    /// Nothing is saved here; SavePlan stores whatever value is selected when the form is
    /// submitted.
    /// </summary>
    protected void rblState_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (hidePlanID.Value != "0" && rblState.SelectedValue == "1")
        {
            if (PlanBFL.Instance.GetUnSetActivityOfPlan(hidePlanID.Value) > 0)
            {
                rblState.SelectedValue = "0";
                SMART.Web.Tool.js.MessageBox(this.Page, "此计划中还有未配置好的活动，不能设为启用！");
            }
            else if (PlanBFL.Instance.GetDoneConditionCountOfPlan(hidePlanID.Value) < 1)
            {
                rblState.SelectedValue = "0";
                SMART.Web.Tool.js.MessageBox(this.Page, "此计划中没有计划的完成条件，不能设为启用！");
            }
        }
    }
    #endregion

    #region Step_2 计划活动信息

    /// <summary>
    /// Switches step two from the activity list to the name and type editor. Setting hideActivityID
    /// to "0" makes btnSaveActivity_Click insert rather than update.
    /// </summary>
    protected void btnAddActivity_Click(object sender, EventArgs e)
    {
        btnAddActivity.Visible = false;
        gvSelectedActivity.Visible = false;
        divActivity.Visible = true;
        gvCourse.Visible = false;
        ddlCourseType.Visible = false;
        SetPlanExam1.Visible = false;
        SetHomeWork1.Visible = false;
        lbtnReturn.Visible = true;

        hideActivityID.Value = "0";
        txtActivityName.Text = "";
    }

    protected void lbtnReturn_Click(object sender, EventArgs e)
    {
        ReturnActivityList();
    }

    /// <summary>
    /// Shows the activity list again and hides every setup panel. Resetting hideActivityID to "0"
    /// keeps a later save from updating the last activity that was edited or configured.
    /// </summary>
    private void ReturnActivityList()
    {
        btnAddActivity.Visible = true;
        gvSelectedActivity.Visible = true;
        divActivity.Visible = false;
        gvCourse.Visible = false;
        ddlCourseType.Visible = false;
        SetPlanExam1.Visible = false;
        SetHomeWork1.Visible = false;
        lbtnReturn.Visible = false;
        hideActivityID.Value = "0";
    }

    /// <summary>
    /// Binds the plan's non-deleted activities to the grid. Joining them with all plans keeps only
    /// activities whose PlanID matches a listed plan. ActivityID here is the configured course,
    /// exam set or homework key, with 0 meaning not yet configured. The row count is stored for the
    /// wizard guard.
    /// </summary>
    private void BindActivityList()
    {
        // Parsing and reprinting the hidden key means only an integer text goes into the filter; a
        // non-integer value throws.
        string strPlanID = int.Parse(hidePlanID.Value).ToString();
        IList<Activity> activityList = ActivityBFL.Instance.GetActivityList(" and PlanID=" + strPlanID + " and Deleted=0");
        IList<Plan> planList = PlanBFL.Instance.GetPlanList("");
        var joinResult = from a in activityList
                         join p in planList on a.PlanID equals p.PlanID
                         select new
                         {
                             ID = a.ID,
                             Name = a.Name,
                             Type = a.Type,
                             ActivityID = a.ActivityID
                         };
        gvSelectedActivity.DataSource = joinResult;
        gvSelectedActivity.DataBind();
        ViewState["ActivityCount"] = joinResult.Count();
    }

    /// <summary>
    /// Loads the activity being edited into the editor and caches it in ViewState for the update
    /// branch of btnSaveActivity_Click.
    /// </summary>
    private void BindActivity()
    {
        if (hideActivityID.Value != "0")
        {
            Activity activity = ActivityBFL.Instance.GetActivity(int.Parse(hideActivityID.Value));
            ViewState["Activity"] = activity;

            dllActivityType.SelectedValue = activity.Type.ToString();
            txtActivityName.Text = activity.Name;
        }
    }

    /// <summary>
    /// Saves the activity editor. The name must be non-blank and unique within the plan. A new
    /// activity starts unconfigured (ActivityID and SetID 0) and gets a link row in ActivityInPlan.
    /// After a successful save the grid, the list view and the condition-step activity dropdown are
    /// all refreshed.
    /// </summary>
    protected void btnSaveActivity_Click(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(txtActivityName.Text.Trim()))
        {
            SMART.Web.Tool.js.MessageBox(this.Page, "活动名称不能为空");
            return;
        }
        int iPlanID = int.Parse(hidePlanID.Value);
        int iType = int.Parse(dllActivityType.SelectedValue);

        string strName = txtActivityName.Text.Trim();
        DateTime now = DateTime.Now;

        // The ID<>current clause lets an edited activity keep its own name. For a new activity the
        // current key is 0, so every same-named activity in the plan counts as a duplicate.
        DataSet dsActivity = ActivityBFL.Instance.GetActivityDS("  PlanID =" + iPlanID + " and Name='" + strName.Replace("'", "''") + "' and ID<>" + int.Parse(hideActivityID.Value));
        if (dsActivity.Tables[0].Rows.Count > 0)
        {
            SMART.Web.Tool.js.MessageBox(this.Page, "此计划中已经存在相同名字的活动！请修改！");
            return;
        }

        if (hideActivityID.Value == "0")
        {
            Activity activityInfo = new Activity()
            {
                Name = strName,
                Type = iType,
                PlanID = iPlanID,
                ActivityID = 0,
                SetID = 0,
                Deleted = 0,
                LastWriteTime = now
            };
            try
            {
                string strActivityID = ActivityBFL.Instance.AddActivity(activityInfo).ToString();
                // The new key is written to hideActivityID before the link row is added;
                // ReturnActivityList then resets it to "0".
                if (!string.IsNullOrEmpty(strActivityID))
                {
                    hideActivityID.Value = strActivityID;

                    ActivityInPlan activityinplan = new ActivityInPlan()
                    {
                        PlanID = int.Parse(hidePlanID.Value),
                        ActivityID = int.Parse(strActivityID),
                        LastWriteTime = DateTime.Now
                    };
                    ActivityInPlanBFL.Instance.AddActivityInPlan(activityinplan);

                    BindActivityList();
                    ReturnActivityList();
                    BindActivityToDLL();
                    SMART.Web.Tool.js.MessageBox(this.Page, "新增活动成功！");
                }
                else
                {
                    SMART.Web.Tool.js.MessageBox(this.Page, "新增活动失败！");
                }
            }
            catch
            {
                SMART.Web.Tool.js.MessageBox(this.Page, "新增活动失败！");
            }
        }
        else
        {
            // The update reuses the object cached by BindActivity, so its configured ActivityID
            // and SetID stay as loaded.
            Activity activityInfo = (Activity)ViewState["Activity"];
            activityInfo.Name = strName;
            activityInfo.Type = iType;
            activityInfo.PlanID = iPlanID;
            activityInfo.LastWriteTime = now;
            try
            {
                ActivityBFL.Instance.UpdateActivity(activityInfo);
                BindActivityList();
                ReturnActivityList();
                BindActivityToDLL();
                SMART.Web.Tool.js.MessageBox(this.Page, "修改成功！");
            }
            catch
            {
                SMART.Web.Tool.js.MessageBox(this.Page, "修改失败！");
            }
        }
    }

    /// <summary>
    /// Handles the edit, configure and remove commands of the activity grid. The row comes from the
    /// command source's naming container. The data key is the activity key, and the lblAID label
    /// holds the configured target key that the type checks below parse. A failure during this
    /// lookup is reported, and the command branches below still run.
    /// </summary>
    protected void gvSelectedActivity_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        String strActivityID = String.Empty;
        String strType = String.Empty;
        try
        {
            Control ctl = e.CommandSource as Control;
            GridViewRow currentrow = ctl.NamingContainer as GridViewRow;
            strActivityID = gvSelectedActivity.DataKeys[currentrow.RowIndex].Value.ToString();

            Label lblType = (Label)gvSelectedActivity.Rows[currentrow.RowIndex].FindControl("lblAID");
            strType = lblType.Text;

            hideActivityID.Value = strActivityID;
        }
        catch (Exception ex)
        {
            SMART.Web.Tool.js.MessageBox(this.Page, Common.SubLongInfo(ex.ToString()));
        }

        //编辑活动
        if (e.CommandName.Equals("EditActivity"))
        {
            // Only unconfigured activities (target key 0) can be renamed or retyped; any positive
            // target key blocks editing.
            if (int.Parse(strType) > 0)
            {
                SMART.Web.Tool.js.MessageBox(this.Page, "已经设置好的活动不能修改！");
                return;
            }
            else
            {
                btnAddActivity.Visible = false;
                gvSelectedActivity.Visible = false;
                divActivity.Visible = true;
                gvCourse.Visible = false;
                ddlCourseType.Visible = false;
                SetPlanExam1.Visible = false;
                SetHomeWork1.Visible = false;
                lbtnReturn.Visible = true;

                BindActivity();
            }
        }

        //设置活动
        if (e.CommandName.Equals("SetActivity"))
        {
            // CommandArgument carries the activity type. For a course activity, the current course
            // key is stored in ViewState strActivitySetID so BindCourse leaves it out of the
            // choices.
            if (e.CommandArgument.ToString() == "1") //课程活动
            {
                btnAddActivity.Visible = false;
                gvSelectedActivity.Visible = false;
                divActivity.Visible = false;
                gvCourse.Visible = true;
                ddlCourseType.Visible = true;
                SetPlanExam1.Visible = false;
                SetHomeWork1.Visible = false;
                lbtnReturn.Visible = true;
                ViewState["strActivitySetID"] = strType;

                BindCourse();
            }
            else if (e.CommandArgument.ToString() == "2") //考试活动
            {
                btnAddActivity.Visible = false;
                gvSelectedActivity.Visible = false;
                divActivity.Visible = false;
                gvCourse.Visible = false;
                ddlCourseType.Visible = false;
                SetHomeWork1.Visible = false;
                SetPlanExam1.Visible = true;
                lbtnReturn.Visible = true;
                // The exam control receives the current exam set key (0 when unconfigured) before
                // it binds and returns to its first step. Its finish event later writes the chosen
                // set back through SetPlanExam1_FinishPlanExamSetEvent.
                SetPlanExam1.ExamID = int.Parse(strType);
                SetPlanExam1.RequestBindData();
                SetPlanExam1.GoStepOne();
            }
            else if (e.CommandArgument.ToString() == "3") //作业活动
            {
                btnAddActivity.Visible = false;
                gvSelectedActivity.Visible = false;
                divActivity.Visible = false;
                gvCourse.Visible = false;
                ddlCourseType.Visible = false;
                SetPlanExam1.Visible = false;
                SetHomeWork1.Visible = true;
                lbtnReturn.Visible = true;
                // Mirrors the exam branch for homework. The chosen key comes back through
                // SetHomeWork1_FinishPlanHomeWorkSetEvent.
                SetHomeWork1.HomeWorkID = int.Parse(strType);
                SetHomeWork1.RequestBindData();
                SetHomeWork1.GoStepOne();
            }
            else if (e.CommandArgument.ToString() == "4")//线下活动
            {
                SMART.Web.Tool.js.MessageBox(this.Page, "线下活动不需要设置对应操作！");
                return;
            }
        }

        //删除活动
        if (e.CommandName.Equals("RemovActivity"))
        {
            // Removal is allowed only when no Conditions row and no ConditionSet row of this plan
            // points at the activity. Otherwise a message explains that related conditions or flow
            // settings exist.
            if (ConditionsBFL.Instance.GetConditionsList(" and PlanID=" + int.Parse(hidePlanID.Value) + " and ActivityID=" + int.Parse(strActivityID)).Count == 0
                && ConditionSetBFL.Instance.GetConditionSetList(" and PlanID=" + int.Parse(hidePlanID.Value) + " and ActivityID=" + int.Parse(strActivityID)).Count == 0)
            {
                try
                {
                    // Rebinding after the delete also updates ViewState ActivityCount, which the
                    // wizard guard reads.
                    ActivityBFL.Instance.DeleteActivity(int.Parse(strActivityID));
                    BindActivityList();
                    SMART.Web.Tool.js.MessageBox(this.Page, "删除活动成功！");
                }
                catch
                {
                    SMART.Web.Tool.js.MessageBox(this.Page, "删除活动失败！");
                }
            }
            else
            {
                SMART.Web.Tool.js.MessageBox(this.Page, "此活动有相关的条件或流程配置，不能删除！！");
                return;
            }
        }
    }

    /// <summary>
    /// Turns raw numbers into labels. It relies on the grid's column layout: cell 1 holds the
    /// activity type, cell 2 the configured target key, and cell 5 the remove link. For types 1 to
    /// 3 a target key of 0 shows as unconfigured; otherwise the course, exam set or homework set
    /// name is fetched. Offline activities always show as needing no setup. Any other type text is
    /// left as is.
    /// </summary>
    protected void gvSelectedActivity_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Adds a hover highlight that restores the row's earlier background color on mouse
            // out.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            #region 读取活动类型

            string strType = e.Row.Cells[1].Text;
            string strActivity = e.Row.Cells[2].Text;
            switch (strType)
            {
                case "1":
                    strType = "学习";
                    if (strActivity == "0")
                    {
                        strActivity = "未配置";
                    }
                    else
                    {
                        strActivity = CourseBFL.Instance.GetCourse(int.Parse(strActivity)).Name + "课程";
                    }
                    break;
                case "2":
                    strType = "考试";
                    if (strActivity == "0")
                    {
                        strActivity = "未配置";
                    }
                    else
                    {
                        strActivity = PlanBFL.Instance.GetPlanExemSetName(int.Parse(strActivity));
                    }
                    break;
                case "3":
                    strType = "作业";
                    if (strActivity == "0")
                    {
                        strActivity = "未配置";
                    }
                    else
                    {
                        strActivity = PlanBFL.Instance.GetPlanHomeWorkSetName(int.Parse(strActivity));
                    }
                    break;
                case "4":
                    strType = "线下";
                    strActivity = "无需配置";
                    break;
            }
            e.Row.Cells[1].Text = strType;
            e.Row.Cells[2].Text = strActivity;

            #endregion

            LinkButton lbtnRemoveActivity = (LinkButton)e.Row.Cells[5].FindControl("lbtnRemoveActivity");
            // A cancelled browser confirm returns false from the click handler, so no postback or
            // delete happens.
            lbtnRemoveActivity.Attributes.Add("onclick", "return confirm('您确定要删除所选项吗?');");
        }
    }
    #endregion

    #region Step_2-1选择课程
    protected void ddlCourseType_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindCourse();
    }

    /// <summary>
    /// Lists active, non-deleted courses other than the one already assigned. For example, with
    /// course 12 assigned and type 3 chosen, the filter is " and state=1 and deleted=0 and
    /// CourseID&lt;&gt;12 and typeid=3". With target key 0 nothing real is excluded.
    /// </summary>
    private void BindCourse()
    {
        // ViewState strActivitySetID must already be set by the SetActivity command; otherwise
        // ToString on the missing entry throws.
        string strWhere = " and state=1 and deleted=0 and CourseID<>" + int.Parse(ViewState["strActivitySetID"].ToString());
        if (ddlCourseType.SelectedValue != "")
        {
            strWhere = strWhere + " and typeid=" + int.Parse(ddlCourseType.SelectedValue);
        }
        IList<Course> courseList = CourseBFL.Instance.GetCourseList(strWhere);
        gvCourse.DataSource = courseList;
        gvCourse.DataBind();
    }

    /// <summary>
    /// Assigns the clicked course as the target of the activity in hideActivityID, which the
    /// SetActivity command set. The excluded key is then updated so the chosen course leaves the
    /// grid, and the activity grid is rebound so the course name shows.
    /// </summary>
    protected void gvCourse_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        String strCourseID = String.Empty;
        try
        {
            Control ctl = e.CommandSource as Control;
            GridViewRow currentrow = ctl.NamingContainer as GridViewRow;
            strCourseID = gvCourse.DataKeys[currentrow.RowIndex].Value.ToString();
        }
        catch (Exception ex)
        {
            SMART.Web.Tool.js.MessageBox(this.Page, Common.SubLongInfo(ex.ToString()));
        }

        if (e.CommandName.Equals("addasaactivity"))
        {
            int iID = int.Parse(hideActivityID.Value);
            try
            {
                ActivityBFL.Instance.UpdateActivityIDByID(iID, int.Parse(strCourseID));

                ViewState["strActivitySetID"] = strCourseID;
                BindCourse();
                BindActivityList();
                SMART.Web.Tool.js.MessageBox(this.Page, "设置成功！");
            }
            catch
            {
                SMART.Web.Tool.js.MessageBox(this.Page, "设置失败！");
            }
        }
    }
    #endregion

    #region Step_2-2选择考试
    /// <summary>
    /// The exam control reports the chosen exam set key as text. It becomes the target key of the
    /// activity in hideActivityID, and the grid is rebound to show its name.
    /// </summary>
    protected void SetPlanExam1_FinishPlanExamSetEvent(object sender, string ExamSetId)
    {
        ActivityBFL.Instance.UpdateActivityIDByID(int.Parse(hideActivityID.Value), int.Parse(ExamSetId));
        BindActivityList();
    }
    #endregion

    #region Step_2-3选择作业

    /// <summary>
    /// Same as the exam handler but for the homework control's chosen set key.
    /// </summary>
    protected void SetHomeWork1_FinishPlanHomeWorkSetEvent(object sender, string ExamSetId)
    {
        ActivityBFL.Instance.UpdateActivityIDByID(int.Parse(hideActivityID.Value), int.Parse(ExamSetId));
        BindActivityList();
    }
    #endregion

    #region Step_3计划条件信息
    /// <summary>
    /// Opens the condition editor for a new condition. hideConditionID "0" selects the insert
    /// branch on save. The activity dropdown and the fixed first condition select are refilled, and
    /// the row counters are reset to one group-one row and no group-two rows.
    /// </summary>
    protected void btnAddConditon_Click(object sender, EventArgs e)
    {
        gvConditions.Visible = false;
        divEditCondition.Visible = true;
        hideConditionID.Value = "0";
        txtGreaterEqual.Text = "";
        txtLessThan.Text = "";
        btnAddConditon.Visible = false;
        btnReturnCList.Visible = true;

        BindActivityToDLL();
        BindConditionsToSelect();

        hideConditionCount1.Value = "1";
        hideConditionCount2.Value = "0";
    }

    protected void btnReturnCList_Click(object sender, EventArgs e)
    {
        ReturnConditionList();
    }

    private void ReturnConditionList()
    {
        btnReturnCList.Visible = false;
        btnAddConditon.Visible = true;
        gvConditions.Visible = true;
        divEditCondition.Visible = false;
    }

    /// <summary>
    /// Binds the plan's conditions joined to its non-deleted activities, so conditions on deleted
    /// activities are not listed. ConditionsCount is counted from a separate query over all
    /// conditions of type other than 2, which gates step 3.
    /// </summary>
    private void BindConditionList()
    {
        string strPlanID = int.Parse(hidePlanID.Value).ToString();
        IList<Conditions> conditionsList = ConditionsBFL.Instance.GetConditionsList(" and PlanID=" + strPlanID);
        IList<Activity> activityList = ActivityBFL.Instance.GetActivityList(" and PlanID=" + strPlanID + " and Deleted=0");
        var joinResult = from c in conditionsList
                         join a in activityList
                         on c.ActivityID equals a.ID
                         select new
                         {
                             ID = c.ID,
                             ConditionType = c.ConditionType,
                             ActivityName = a.Name,
                             ActivityType = c.ActivityType,
                             GreaterEqual = c.GreaterEqual,
                             LessThan = c.LessThan,
                             LastWriteTime = c.LastWriteTime
                         };
        gvConditions.DataSource = joinResult;
        gvConditions.DataBind();
        int iCompleteCount = ConditionsBFL.Instance.GetConditionsList(" and PlanID=" + strPlanID + " and ConditionType<>2").Count;
        ViewState["ConditionsCount"] = iCompleteCount;
    }

    /// <summary>
    /// Fills the fixed first condition select with the plan's conditions of type other than 2,
    /// labelled from their activity and thresholds. Each item's value is the condition key, which
    /// is the token stored in condition set strings.
    /// </summary>
    private void BindConditionsToSelect()
    {
        ddlSelectConditions11.Items.Clear();
        IList<Conditions> conditionsList = ConditionsBFL.Instance.GetConditionsList(" and PlanID=" + int.Parse(hidePlanID.Value) + " and ConditionType<>2");
        IList<Activity> activityList = ActivityBFL.Instance.GetActivityList(" and PlanID=" + int.Parse(hidePlanID.Value) + " and Deleted=0");
        var joinResult = from c in conditionsList
                         join a in activityList
                         on c.ActivityID equals a.ID
                         select new
                         {
                             ID = c.ID,
                             ActivityType = c.ActivityType,
                             ActivityName = a.Name,
                             GreaterEqual = c.GreaterEqual,
                             LessThan = c.LessThan
                         };

        var newData = joinResult.ToList();
        for (int i = 0; i < newData.Count(); i++)
        {
            string strActivityType;
            string strActivityUnit;
            // Type 1 conditions read as learning time in minutes; every other type reads as score
            // in points. For example, activity "Intro", type 1, lower 30, upper 60 gives
            // "“Intro”的学习时间大于等于30分钟小于60分钟".
            if (newData[i].ActivityType == 1)
            {
                strActivityType = "的学习时间";
                strActivityUnit = "分钟";
            }
            else
            {
                strActivityType = "的成绩分数";
                strActivityUnit = "分";
            }

            if (string.IsNullOrEmpty(newData[i].LessThan))
            {
                ddlSelectConditions11.Items.Insert(i, new ListItem("“" + Common.CutString(newData[i].ActivityName, 20) + "”" + strActivityType + "大于等于" + newData[i].GreaterEqual.ToString() + strActivityUnit, newData[i].ID.ToString()));
            }
            else
            {
                ddlSelectConditions11.Items.Insert(i, new ListItem("“" + Common.CutString(newData[i].ActivityName, 20) + "”" + strActivityType + "大于等于" + newData[i].GreaterEqual.ToString() + strActivityUnit + "小于" + newData[i].LessThan.ToString() + strActivityUnit, newData[i].ID.ToString()));
            }
        }
    }

    /// <summary>
    /// Refreshes the activity dropdown used by the condition editor from the plan's non-deleted
    /// activities, with the activity key as value.
    /// </summary>
    private void BindActivityToDLL()
    {
        IList<Activity> activityList = ActivityBFL.Instance.GetActivityList(" and PlanID=" + int.Parse(hidePlanID.Value) + " and Deleted=0");
        ddlActivitys.DataSource = activityList;
        ddlActivitys.DataTextField = "Name";
        ddlActivitys.DataValueField = "ID";
        ddlActivitys.DataBind();
    }

    /// <summary>
    /// Saves the condition editor. The lower bound is required; its message calls it the condition
    /// name. When an upper bound is given, the lower bound may equal it but not exceed it. Both
    /// bounds are parsed as integers for these checks and kept as trimmed text in the record.
    /// </summary>
    protected void btnSaveCondition_Click(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(txtGreaterEqual.Text.Trim()))
        {
            SMART.Web.Tool.js.MessageBox(this.Page, "条件名称不能为空");
            return;
        }
        if (!string.IsNullOrEmpty(txtLessThan.Text.Trim()))
        {
            if (int.Parse(txtGreaterEqual.Text.Trim()) > int.Parse(txtLessThan.Text.Trim()))
            {
                SMART.Web.Tool.js.MessageBox(this.Page, "“大于等于条件”不能大于“小于条件”");
                return;
            }
        }

        int iConditionType = int.Parse(ddlConditionType.SelectedValue);
        int iPlanID = int.Parse(hidePlanID.Value);
        int iActivityID = int.Parse(ddlActivitys.SelectedValue);
        // The activity type is read fresh for the selected activity and copied into the condition.
        // It drives the rules below and the unit shown in the selectors.
        int iActivityType = (int)ActivityBFL.Instance.GetActivity(int.Parse(ddlActivitys.SelectedValue)).Type;
        string strGreaterEqual = txtGreaterEqual.Text.Trim();
        string strLessThan = txtLessThan.Text.Trim();
        DateTime now = DateTime.Now;

        // Offline activities cannot carry conditions. Exam and homework thresholds are scores
        // capped at 100, while learning time in minutes has no cap. For example, 120 is rejected
        // for an exam and accepted for a learning activity.
        if (iActivityType != 1)
        {
            if (iActivityType == 4)
            {
                SMART.Web.Tool.js.MessageBox(this.Page, "不能配置线下活动作为培训计划的条件！");
                return;
            }
            else if (int.Parse(strGreaterEqual) > 100)
            {
                SMART.Web.Tool.js.MessageBox(this.Page, "“大于等于条件”不能大于100分");
                return;
            }
        }

        if (hideConditionID.Value == "0")
        {
            Conditions conditionInfo = new Conditions()
            {
                ConditionType = iConditionType,
                PlanID = iPlanID,
                ActivityID = iActivityID,
                ActivityType = iActivityType,
                GreaterEqual = strGreaterEqual,
                LessThan = strLessThan,
                LastWriteTime = now
            };
            try
            {
                ConditionsBFL.Instance.AddConditions(conditionInfo);
                BindConditionList();
                ReturnConditionList();
                SMART.Web.Tool.js.MessageBox(this.Page, "新增条件成功！");
            }
            catch
            {
                SMART.Web.Tool.js.MessageBox(this.Page, "新增条件失败！");
            }
        }
        else
        {
            // The update starts from the object cached by BindCondition.
            Conditions conditionInfo = (Conditions)ViewState["Conditions"];
            conditionInfo.ConditionType = iConditionType;
            conditionInfo.PlanID = iPlanID;
            conditionInfo.ActivityID = iActivityID;
            conditionInfo.ActivityType = iActivityType;
            conditionInfo.GreaterEqual = strGreaterEqual;
            conditionInfo.LessThan = strLessThan;
            conditionInfo.LastWriteTime = now;
            try
            {
                ConditionsBFL.Instance.UpdateConditions(conditionInfo);
                BindConditionList();
                ReturnConditionList();
                // After an update, the plan is set to stopped when no condition of a type other
                // than 1 is left, and the message says so.
                if (ConditionsBFL.Instance.GetConditionsList(" and PlanID=" + iPlanID + " and ConditionType<>1").Count == 0)
                {
                    PlanBFL.Instance.UpdateState(int.Parse(hidePlanID.Value), 0);
                    SMART.Web.Tool.js.MessageBox(this.Page, "修改条件成功！由于此计划已无完成条件，自动转化为停用状态。");
                }
                else
                {
                    SMART.Web.Tool.js.MessageBox(this.Page, "修改条件成功！");
                }
            }
            catch
            {
                SMART.Web.Tool.js.MessageBox(this.Page, "修改条件失败！");
            }
        }
    }

    /// <summary>
    /// Handles the edit and remove commands of the condition grid. The row's data key is the
    /// condition key.
    /// </summary>
    protected void gvConditions_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        String strConditionID = String.Empty;
        try
        {
            Control ctl = e.CommandSource as Control;
            GridViewRow currentrow = ctl.NamingContainer as GridViewRow;
            strConditionID = gvConditions.DataKeys[currentrow.RowIndex].Value.ToString();
            hideActivityID.Value = strConditionID;
        }
        catch (Exception ex)
        {
            SMART.Web.Tool.js.MessageBox(this.Page, Common.SubLongInfo(ex.ToString()));
        }

        //编辑条件
        if (e.CommandName.Equals("EditCondition"))
        {
            hideConditionID.Value = strConditionID;
            gvConditions.Visible = false;
            divEditCondition.Visible = true;
            btnAddConditon.Visible = false;
            btnReturnCList.Visible = true;

            // The activity dropdown must be bound before BindCondition selects the stored activity
            // key in it.
            BindActivityToDLL();
            BindCondition();
        }

        //删除条件
        if (e.CommandName.Equals("RemovCondition"))
        {
            // Removal is refused when any condition set of the plan has Condition text containing
            // the key's digits. The LIKE pattern wraps the key in wildcards, and the column name
            // is quoted with backticks.
            if (ConditionSetBFL.Instance.GetConditionSetList(" and PlanID=" + int.Parse(hidePlanID.Value) + " and `Condition` like '%" + int.Parse(strConditionID) + "%'").Count == 0)
            {
                try
                {
                    ConditionsBFL.Instance.DeleteConditions(int.Parse(strConditionID));
                    BindConditionList();
                    // Same rule as after an update: with no condition of a type other than 1 left,
                    // the plan is set to stopped.
                    if (ConditionsBFL.Instance.GetConditionsList(" and PlanID=" + int.Parse(hidePlanID.Value) + " and ConditionType<>1").Count == 0)
                    {
                        PlanBFL.Instance.UpdateState(int.Parse(hidePlanID.Value), 0);
                        SMART.Web.Tool.js.MessageBox(this.Page, "删除条件成功！由于此计划已无完成条件，自动转化为停用状态。");
                    }
                    else
                    {
                        SMART.Web.Tool.js.MessageBox(this.Page, "删除条件成功！");
                    }
                }
                catch
                {
                    SMART.Web.Tool.js.MessageBox(this.Page, "删除条件失败！");
                }
            }
            else
            {
                SMART.Web.Tool.js.MessageBox(this.Page, "有流程控制使用了此条件，不能删除！");
                return;
            }
        }
    }

    /// <summary>
    /// Turns raw numbers into labels. It relies on cell 0 holding the condition type, cell 2 the
    /// activity type and cell 7 the remove link. Values outside the known cases are left as is.
    /// </summary>
    protected void gvConditions_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            #region 读取条件类型

            string strType = e.Row.Cells[0].Text;
            switch (strType)
            {
                case "1":
                    strType = "活动通过";
                    break;
                case "2":
                    strType = "计划完成";
                    break;
                case "3":
                    strType = "共用条件";
                    break;
            }
            e.Row.Cells[0].Text = strType;

            string strActivity = e.Row.Cells[2].Text;
            switch (strActivity)
            {
                case "1":
                    strActivity = "学习";
                    break;
                case "2":
                    strActivity = "考试";
                    break;
                case "3":
                    strActivity = "作业";
                    break;
                case "4":
                    strActivity = "线下";
                    break;
            }
            e.Row.Cells[2].Text = strActivity;
            #endregion

            LinkButton lbtnRemoveCondition = (LinkButton)e.Row.Cells[7].FindControl("lbtnRemoveCondition");
            lbtnRemoveCondition.Attributes.Add("onclick", "return confirm('您确定要删除所选项吗?');");
        }
    }

    /// <summary>
    /// Loads the condition into the editor and caches it in ViewState for the update branch.
    /// Assigning SelectedValue needs the stored type and activity key to exist in their lists.
    /// </summary>
    private void BindCondition()
    {
        if (hideConditionID.Value != "0")
        {
            Conditions condition = ConditionsBFL.Instance.GetConditions(int.Parse(hideConditionID.Value));
            ViewState["Conditions"] = condition;

            ddlConditionType.SelectedValue = condition.ConditionType.ToString();
            ddlActivitys.SelectedValue = condition.ActivityID.ToString();
            txtGreaterEqual.Text = condition.GreaterEqual;
            txtLessThan.Text = condition.LessThan;
        }
    }
    #endregion

    #region Step_4计划条件配置
    /// <summary>
    /// Opens the condition-set editor for a new set. Only activities without a set are offered,
    /// through the activityIDS list. The fixed first select is refilled, the counters are reset to
    /// one row, and mode 0 rebuilds the rows and writes the current selection into
    /// hideConditionSetString.
    /// </summary>
    protected void btnAddSet_Click(object sender, EventArgs e)
    {
        btnAddSet.Visible = false;
        btnReturnSList.Visible = true;
        gvConditionSets.Visible = false;
        divSet.Visible = true;

        BindActivityToSelect();
        BindConditionsToSelect();

        hideConditionSetID.Value = "0";
        hideConditionCount1.Value = "1";
        hideConditionCount2.Value = "0";
        ddlSelectConditionsDataBind(0);
    }

    protected void btnReturnSList_Click(object sender, EventArgs e)
    {
        ReturnSetList();
    }

    private void ReturnSetList()
    {
        btnAddSet.Visible = true;
        btnReturnSList.Visible = false;
        gvConditionSets.Visible = true;
        divSet.Visible = false;
    }

    /// <summary>
    /// Binds condition sets joined to non-deleted activities. It also records, in ViewState
    /// activityIDS, a comma list of every activity that already has a set, for the NOT IN filter in
    /// BindActivityToSelect.
    /// </summary>
    private void BindSetList()
    {
        string strPlanID = int.Parse(hidePlanID.Value).ToString();
        IList<ConditionSet> conditionsSetList = ConditionSetBFL.Instance.GetConditionSetList(" and PlanID=" + strPlanID);
        IList<Activity> activityList = ActivityBFL.Instance.GetActivityList(" and PlanID=" + strPlanID + " and Deleted=0");
        var joinResult = from s in conditionsSetList
                         join a in activityList
                         on s.ActivityID equals a.ID
                         select new
                         {
                             ID = s.ID,
                             ActivityID = s.ActivityID,
                             ActivityName = a.Name,
                             ActivityType = a.Type,
                             Condition = s.Condition,
                             LastWriteTime = s.LastWriteTime
                         };

        gvConditionSets.DataSource = joinResult;
        gvConditionSets.DataBind();

        string strActivityIDS = "";
        // Sets on activities 4 and 9 give "4,9,", which is trimmed to "4,9". With no sets the
        // value is "0", so the NOT IN clause still has an entry.
        for (int i = 0; i < conditionsSetList.Count; i++)
        {
            strActivityIDS = strActivityIDS + conditionsSetList[i].ActivityID + ",";
        }
        if (strActivityIDS == "")
        {
            ViewState["activityIDS"] = "0";
        }
        else
        {
            strActivityIDS = strActivityIDS.TrimEnd(',');
            ViewState["activityIDS"] = strActivityIDS;
        }
    }

    /// <summary>
    /// Handles the edit and remove commands of the condition-set grid. Each row's DataKeys carry
    /// two values: the set key first and its activity key second.
    /// </summary>
    protected void gvConditionSets_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        String strID = string.Empty;
        String strActivityID = string.Empty;
        try
        {
            Control ctl = e.CommandSource as Control;
            GridViewRow currentrow = ctl.NamingContainer as GridViewRow;
            strID = gvConditionSets.DataKeys[currentrow.RowIndex].Values[0].ToString();
            strActivityID = gvConditionSets.DataKeys[currentrow.RowIndex].Values[1].ToString();
        }
        catch (Exception ex)
        {
            SMART.Web.Tool.js.MessageBox(this.Page, Common.SubLongInfo(ex.ToString()));
        }

        //编辑条件
        if (e.CommandName.Equals("EditSet"))
        {
            btnAddSet.Visible = false;
            btnReturnSList.Visible = true;
            gvConditionSets.Visible = false;
            divSet.Visible = true;

            hideConditionSetID.Value = strID;
            // The fixed first select must be filled before BindConditionSet assigns values. The
            // activity dropdown is limited to the set's own activity, because BindActivityToSelect
            // leaves out activities that already have a set.
            BindConditionsToSelect();
            BindActivityToSelectOnEdit(strActivityID);
            BindConditionSet();
        }

        //删除条件
        if (e.CommandName.Equals("RemovSet"))
        {
            try
            {
                // Rebinding after the delete also refreshes activityIDS, so the activity can be
                // chosen again for a new set.
                ConditionSetBFL.Instance.DeleteConditionSet(int.Parse(strID));
                BindSetList();
                SMART.Web.Tool.js.MessageBox(this.Page, "删除配置成功！");
            }
            catch
            {
                SMART.Web.Tool.js.MessageBox(this.Page, "删除配置失败！");
            }
        }
    }

    /// <summary>
    /// Turns the activity type in cell 1 into a label and adds the confirm prompt to the remove
    /// link in cell 5.
    /// </summary>
    protected void gvConditionSets_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            #region 读取活动类型

            string strType = e.Row.Cells[1].Text;

            switch (strType)
            {
                case "1":
                    strType = "学习";
                    break;
                case "2":
                    strType = "考试";
                    break;
                case "3":
                    strType = "作业";
                    break;
                case "4":
                    strType = "线下";
                    break;
            }
            e.Row.Cells[1].Text = strType;
            #endregion

            LinkButton lbtnRemoveSet = (LinkButton)e.Row.Cells[5].FindControl("lbtnRemoveSet");
            lbtnRemoveSet.Attributes.Add("onclick", "return confirm('您确定要删除所选项吗?');");
        }
    }

    private void BindActivityToSelect()
    {
        // Offers the plan's non-deleted activities whose keys are not in the activityIDS list
        // stored by BindSetList.
        IList<Activity> activityList = ActivityBFL.Instance.GetActivityList(" and PlanID=" + int.Parse(hidePlanID.Value) + " and ID not in (" + ViewState["activityIDS"].ToString() + ") and deleted=0");
        ddlActivity.DataSource = activityList;
        ddlActivity.DataTextField = "Name";
        ddlActivity.DataValueField = "ID";
        ddlActivity.DataBind();
    }

    private void BindActivityToSelectOnEdit(string ActivityID)
    {
        IList<Activity> activityList = ActivityBFL.Instance.GetActivityList(" and ID=" + int.Parse(ActivityID) + " and deleted=0");
        ddlActivity.DataSource = activityList;
        ddlActivity.DataTextField = "Name";
        ddlActivity.DataValueField = "ID";
        ddlActivity.DataBind();
    }

    /// <summary>
    /// Saves a condition set. It first rebuilds the rows in mode 0 so hideConditionSetString holds
    /// the current selection, then refuses sets that use a condition of the activity being
    /// configured, then inserts or updates.
    /// </summary>
    protected void btnSaveConditions_Click(object sender, EventArgs e)
    {
        ddlSelectConditionsDataBind(0);

        int iPlanID = int.Parse(hidePlanID.Value);
        int iActivityID = int.Parse(ddlActivity.SelectedValue);
        string strConditionSet = hideConditionSetString.Value;
        DateTime now = DateTime.Now;

        //判断条件组合配置中是否有此活动自身的条件，有的话不能保存
        if (strConditionSet != "")
        {
            // The flag starts true and turns false when either group uses a condition that belongs
            // to this activity.
            bool bIsSelfCondition = true;
            if (strConditionSet.IndexOf(')') > 0)
            {
                // For "(5$7)|(9)", Split(')') gives "(5$7", "|(9" and "". The first part becomes
                // "5$7". The second splits on '(' into "|" and "9", so only the two ID groups are
                // checked and the relation is ignored.
                string[] conditionSets = strConditionSet.Split(')');
                string subSet1 = conditionSets[0].Replace("(", "");
                string subSet2 = conditionSets[1];
                string[] sets = subSet2.Split('(');
                string conditionSet = sets[1];

                if (!IsSelfConfition(iActivityID.ToString(), subSet1) || !IsSelfConfition(iActivityID.ToString(), conditionSet))
                {
                    bIsSelfCondition = false;
                }
            }
            else
            {
                if (!IsSelfConfition(iActivityID.ToString(), strConditionSet))
                {
                    bIsSelfCondition = false;
                }
            }

            if (!bIsSelfCondition)
            {
                SMART.Web.Tool.js.MessageBox(this.Page, "条件组合配置中存在此活动自身的条件，不能保存，请修改！");
                return;
            }
        }

        // An empty selection string skips the check above and is saved as is.
        if (hideConditionSetID.Value == "0")
        {
            ConditionSet conditionSetInfo = new ConditionSet()
            {
                PlanID = iPlanID,
                ActivityID = iActivityID,
                Condition = strConditionSet,
                LastWriteTime = now
            };
            try
            {
                ConditionSetBFL.Instance.AddConditionSet(conditionSetInfo);
                BindSetList();
                ReturnSetList();
                SMART.Web.Tool.js.MessageBox(this.Page, "新增条件配置成功！");
            }
            catch
            {
                SMART.Web.Tool.js.MessageBox(this.Page, "新增条件配置失败！");
            }
        }
        else
        {
            // The update starts from the object cached by BindConditionSet.
            ConditionSet conditionSetInfo = (ConditionSet)ViewState["ConditionSet"];
            conditionSetInfo.PlanID = iPlanID;
            conditionSetInfo.ActivityID = iActivityID;
            conditionSetInfo.Condition = strConditionSet;
            conditionSetInfo.LastWriteTime = now;
            try
            {
                ConditionSetBFL.Instance.UpdateConditionSet(conditionSetInfo);
                BindSetList();
                ReturnSetList();
                SMART.Web.Tool.js.MessageBox(this.Page, "修改条件成功！");
            }
            catch
            {
                SMART.Web.Tool.js.MessageBox(this.Page, "修改条件失败！");
            }
        }
    }

    /// <summary>
    /// Returns false when any condition key in the string belongs to the given activity, and true
    /// otherwise. It first gathers the runs of digits into a comma list, for example "12$5|30"
    /// becomes "12,5,30". It then loads each condition, one lookup per key, and stops at the first
    /// match.
    /// </summary>
    private static bool IsSelfConfition(string strActivityID, string strConditionSet)
    {
        char[] splitConditionSet = new char[strConditionSet.Length];
        for (int i = 0; i < strConditionSet.Length; i++)
        {
            splitConditionSet[i] = char.Parse(strConditionSet.Substring(i, 1));
        }

        string strCondition = "";
        for (int i = 0; i < splitConditionSet.Length; i++)
        {
            if (char.IsNumber(splitConditionSet[i]))
            {
                string strInnerCondition = "";
                for (int j = i; j < splitConditionSet.Length; j++)
                {
                    if (char.IsNumber(splitConditionSet[j]))
                    {
                        strInnerCondition = strInnerCondition + splitConditionSet[j];
                        // Keeping i on the last digit, or on the character before a separator,
                        // makes the outer loop's increment land on the next unread character.
                        i = j;
                    }
                    else
                    {
                        i = j - 1;
                        break;
                    }
                }
                if (strCondition != "")
                {
                    strCondition = strCondition + "," + strInnerCondition;
                }
                else
                {
                    strCondition = strCondition + strInnerCondition;
                }
            }
        }
        string[] conditionArray = strCondition.Split(',');
        bool bSelfCondition = true;
        for (int i = 0; i < conditionArray.Count(); i++)
        {
            Conditions condition = ConditionsBFL.Instance.GetConditions(int.Parse(conditionArray[i]));
            if (condition.ActivityID.Value.ToString() == strActivityID)
            {
                bSelfCondition = false;
                break;
            }
        }
        return bSelfCondition;
    }

    /// <summary>
    /// Toggles the second condition group. Opening it sets one row and uses mode 4, which puts the
    /// first available condition in group two and restores the relation. Closing it clears the
    /// counter and uses mode 5, which rebuilds without assigning group two, so the selection string
    /// then holds group one only.
    /// </summary>
    protected void btnAddRelation_Click(object sender, EventArgs e)
    {
        if (!trRelation.Visible)
        {
            trRelation.Visible = true;
            trConditionGroup.Visible = true;
            btnAddRelation.Text = "隐藏条件组";
            hideConditionCount2.Value = "1";
            ddlSelectConditionsDataBind(4);
        }
        else
        {
            trRelation.Visible = false;
            trConditionGroup.Visible = false;
            btnAddRelation.Text = "添加条件组";
            hideConditionCount2.Value = "0";
            ddlSelectConditionsDataBind(5);
        }
    }

    /// <summary>
    /// Adds a row to group one, up to the number of selectable conditions recorded by the last
    /// rebuild. For example, with 3 available conditions and 3 rows, the add is refused and the
    /// rows are rebuilt unchanged. Mode 1 appends "$" and the first condition key so the new row
    /// has a value.
    /// </summary>
    protected void btnAddCondition1_Click(object sender, EventArgs e)
    {
        int iRowCount = int.Parse(hideConditionCount1.Value);
        if (iRowCount < int.Parse(ViewState["SetConditionsCount"].ToString()))
        {
            iRowCount++;
            hideConditionCount1.Value = iRowCount.ToString();
            ddlSelectConditionsDataBind(1);
        }
        else
        {
            SMART.Web.Tool.js.MessageBox(this.Page, "配置的条件数量不能大于可选条件数量！");
            ddlSelectConditionsDataBind(0);
        }
    }

    /// <summary>
    /// Same as btnAddCondition1_Click for group two, using mode 2.
    /// </summary>
    protected void btnAddCondition2_Click(object sender, EventArgs e)
    {
        int iRowCount = int.Parse(hideConditionCount2.Value);
        if (iRowCount < int.Parse(ViewState["SetConditionsCount"].ToString()))
        {
            iRowCount++;
            hideConditionCount2.Value = iRowCount.ToString();
            ddlSelectConditionsDataBind(2);
        }
        else
        {
            SMART.Web.Tool.js.MessageBox(this.Page, "配置的条件数量不能大于可选条件数量！");
            ddlSelectConditionsDataBind(0);
        }
    }

    /// <summary>
    /// Loads a saved set, caches it for the update branch and restores the editor from its string.
    /// For "(5$7)|(9)" group two is shown, the relation becomes "|", and the counters become "2"
    /// and "1". A single-group string sets only counter one. Mode 0 then rebuilds the rows and
    /// assigns the stored keys.
    /// </summary>
    private void BindConditionSet()
    {
        if (hideConditionSetID.Value != "0")
        {
            ConditionSet conditionset = ConditionSetBFL.Instance.GetConditionSet(int.Parse(hideConditionSetID.Value));
            ViewState["ConditionSet"] = conditionset;

            ddlActivity.SelectedValue = conditionset.ActivityID.ToString();
            hideConditionSetString.Value = conditionset.Condition;

            string strConditionSet = conditionset.Condition;
            if (strConditionSet.IndexOf(')') > 0)
            {
                string[] conditionSets = strConditionSet.Split(')');
                string subSet1 = conditionSets[0].Replace("(", "");
                string subSet2 = conditionSets[1];
                string[] sets = subSet2.Split('(');
                string relation = sets[0];
                string conditionSet = sets[1];
                trConditionGroup.Visible = true;
                btnAddRelation.Text = "隐藏条件组";
                trRelation.Visible = true;
                rblRelation.SelectedValue = relation;
                hideConditionCount1.Value = GetConditionCount(subSet1);
                hideConditionCount2.Value = GetConditionCount(conditionSet);
            }
            else
            {
                hideConditionCount1.Value = GetConditionCount(strConditionSet);
                hideConditionCount2.Value = "0";
            }
            ddlSelectConditionsDataBind(0);
        }
    }

    /// <summary>
    /// Counts the conditions in one group string as one more than the number of digit runs followed
    /// by a separator. For example, "12$5|30" gives 3 and "9" gives 1. The separator test uses
    /// IndexOf greater than 0, so a separator at the first position is not detected.
    /// </summary>
    private static string GetConditionCount(string strConditionSet)
    {
        int iRowCount;
        if (strConditionSet.IndexOf('$') > 0 || strConditionSet.IndexOf('|') > 0)
        {
            char[] splitConditionSet = new char[strConditionSet.Length];
            for (int i = 0; i < strConditionSet.Length; i++)
            {
                splitConditionSet[i] = char.Parse(strConditionSet.Substring(i, 1));
            }

            iRowCount = 1;
            for (int i = 0; i < splitConditionSet.Length; i++)
            {
                if (char.IsNumber(splitConditionSet[i]))
                {
                    for (int j = i; j < splitConditionSet.Length; j++)
                    {
                        if (char.IsNumber(splitConditionSet[j]))
                        {
                            i = j;
                        }
                        else
                        {
                            i = j - 1;
                            iRowCount++;
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            iRowCount = 1;
        }
        return iRowCount.ToString();
    }

    /// <summary>
    /// Builds the extra select rows from the two counters, fills them from the selection string,
    /// and writes the selection back. Modes: 0 rebuild only; 1 append to group one; 2 append to
    /// group two; 3 reset to the first condition alone; 4 group two just opened; 5 group two just
    /// closed. The result is stored in hideConditionSetString, which the save handler and later
    /// rebuilds read.
    /// </summary>
    private void ddlSelectConditionsDataBind(int opertype)
    {
        int iRowCount1 = int.Parse(hideConditionCount1.Value);
        int iRowCount2 = int.Parse(hideConditionCount2.Value);

        IList<Conditions> conditionsList;
        // Cached lists in ViewState SetConditions and SetActivity are used when present; otherwise
        // the plan's conditions of type other than 2 and its non-deleted activities are queried.
        if (ViewState["SetConditions"] == null)
        {
            conditionsList = ConditionsBFL.Instance.GetConditionsList(" and PlanID=" + int.Parse(hidePlanID.Value) + " and ConditionType<>2");
        }
        else
        {
            conditionsList = (IList<Conditions>)ViewState["SetConditions"];
        }

        IList<Activity> activityList;
        if (ViewState["SetActivity"] == null)
        {
            activityList = ActivityBFL.Instance.GetActivityList(" and PlanID=" + int.Parse(hidePlanID.Value) + " and Deleted=0");
        }
        else
        {
            activityList = (IList<Activity>)ViewState["SetActivity"];
        }

        var joinResult = from c in conditionsList
                         join a in activityList
                         on c.ActivityID equals a.ID
                         select new
                         {
                             ID = c.ID,
                             ActivityType = c.ActivityType,
                             ActivityName = a.Name,
                             GreaterEqual = c.GreaterEqual,
                             LessThan = c.LessThan
                         };

        var newData = joinResult.ToList();
        // This count is the upper limit checked by both add-row handlers.
        ViewState["SetConditionsCount"] = newData.Count;

        // Group one starts at 1 because its first select is fixed markup. For a count of 3 this
        // adds ddlLogic11 with ddlSelectConditions12, then ddlLogic12 with ddlSelectConditions13.
        // Each logic select offers "$" for and and "|" for or.
        for (int i = 1; i < iRowCount1; i++)
        {
            TableRow tr1 = new TableRow();
            HtmlSelect ddlLogic1 = new HtmlSelect();
            ddlLogic1.ID = "ddlLogic1" + i;
            ddlLogic1.Items.Insert(0, new ListItem("和", "$"));
            ddlLogic1.Items.Insert(1, new ListItem("或", "|"));
            ddlLogic1.Attributes.Add("onchange", "change()");
            TableCell tc11 = new TableCell();
            tc11.Controls.Add(ddlLogic1);
            tc11.HorizontalAlign = HorizontalAlign.Right;
            tr1.Cells.Add(tc11);

            HtmlSelect ddlSelectConditions1 = new HtmlSelect();
            ddlSelectConditions1.ID = "ddlSelectConditions1" + (i + 1);
            for (int j = 0; j < newData.Count(); j++)
            {
                string strActivityType;
                string strActivityUnit;
                if (newData[j].ActivityType == 1)
                {
                    strActivityType = "的学习时间";
                    strActivityUnit = "分钟";
                }
                else
                {
                    strActivityType = "的成绩分数";
                    strActivityUnit = "分";
                }

                if (string.IsNullOrEmpty(newData[j].LessThan))
                {
                    ddlSelectConditions1.Items.Insert(j, new ListItem("“" + Common.CutString(newData[j].ActivityName, 20) + "”" + strActivityType + "大于等于" + newData[j].GreaterEqual.ToString() + strActivityUnit, newData[j].ID.ToString()));
                }
                else
                {
                    ddlSelectConditions1.Items.Insert(j, new ListItem("“" + Common.CutString(newData[j].ActivityName, 20) + "”" + strActivityType + "大于等于" + newData[j].GreaterEqual.ToString() + strActivityUnit + "小于" + newData[j].LessThan.ToString() + strActivityUnit, newData[j].ID.ToString()));
                }
            }

            ddlSelectConditions1.Attributes.Add("onchange", "change()");
            TableCell tc13 = new TableCell();
            tc13.Controls.Add(ddlSelectConditions1);
            tr1.Cells.Add(tc13);
            tblConditions1.Rows.Add(tr1);
        }

        // Group two's first select goes into the existing cell of the table's first row; only
        // later rows get a logic select and a new table row.
        for (int i = 0; i < iRowCount2; i++)
        {
            TableRow tr2 = new TableRow();
            if (i != 0)
            {
                HtmlSelect ddlLogic2 = new HtmlSelect();
                ddlLogic2.ID = "ddlLogic2" + i;
                ddlLogic2.Items.Insert(0, new ListItem("和", "$"));
                ddlLogic2.Items.Insert(1, new ListItem("或", "|"));
                ddlLogic2.Attributes.Add("onchange", "change()");

                TableCell tc11 = new TableCell();
                tc11.Controls.Add(ddlLogic2);
                tc11.HorizontalAlign = HorizontalAlign.Right;
                tr2.Cells.Add(tc11);
            }

            HtmlSelect ddlSelectConditions2 = new HtmlSelect();
            ddlSelectConditions2.ID = "ddlSelectConditions2" + (i + 1);

            for (int j = 0; j < newData.Count(); j++)
            {
                string strActivityType;
                string strActivityUnit;
                if (newData[j].ActivityType == 1)
                {
                    strActivityType = "的学习时间";
                    strActivityUnit = "分钟";
                }
                else
                {
                    strActivityType = "的成绩分数";
                    strActivityUnit = "分";
                }

                if (string.IsNullOrEmpty(newData[j].LessThan))
                {
                    ddlSelectConditions2.Items.Insert(j, new ListItem("“" + Common.CutString(newData[j].ActivityName, 20) + "”" + strActivityType + "大于等于" + newData[j].GreaterEqual.ToString() + strActivityUnit, newData[j].ID.ToString()));
                }
                else
                {
                    ddlSelectConditions2.Items.Insert(j, new ListItem("“" + Common.CutString(newData[j].ActivityName, 20) + "”" + strActivityType + "大于等于" + newData[j].GreaterEqual.ToString() + strActivityUnit + "小于" + newData[j].LessThan.ToString() + strActivityUnit, newData[j].ID.ToString()));
                }
            }
            ddlSelectConditions2.Attributes.Add("onchange", "change()");

            if (i == 0)
            {
                tblConditions2.Rows[0].Cells[1].Controls.Add(ddlSelectConditions2);
            }
            else
            {
                TableCell tc12 = new TableCell();
                tc12.Controls.Add(ddlSelectConditions2);
                tr2.Cells.Add(tc12);
                tblConditions2.Rows.Add(tr2);
            }
        }

        string strConditionSet = hideConditionSetString.Value;
        // Mode 3 replaces the stored string with the first condition key alone, which
        // btnReset_Click relies on.
        if (opertype == 3)
        {
            strConditionSet = newData[0].ID.ToString();
        }

        if (strConditionSet != "")
        {
            if (strConditionSet.IndexOf(')') > 0)
            {
                string[] conditionSets = strConditionSet.Split(')');
                string subSet1 = conditionSets[0].Replace("(", "");
                string subSet2 = conditionSets[1];
                string[] sets = subSet2.Split('(');
                string relation = sets[0];
                string conditionSet = sets[1];

                // Mode 1 appends a "$" token and the first condition key to group one. With first
                // key 5, "7" becomes "7$5", which matches the new logic and condition selects.
                if (opertype == 1)
                {
                    subSet1 = subSet1 + "$" + newData[0].ID;
                }
                SetControlsValue("1", subSet1);

                // Mode 5 skips assigning group two. Modes 2 and 4 extend or replace group two
                // before it is assigned.
                if (opertype != 5)
                {
                    if (opertype == 2)
                    {
                        conditionSet = conditionSet + "$" + newData[0].ID;
                    }
                    if (opertype == 4)
                    {
                        conditionSet = newData[0].ID.ToString();
                    }
                    SetControlsValue("2", conditionSet);
                }

                // On reopening, the relation list is set from the relation stored in the string.
                if (opertype == 4)
                {
                    rblRelation.SelectedValue = relation;
                }
            }
            else
            {
                // Single-group strings only go to group one; mode 1 appends in the same way as in
                // the two-group case.
                if (opertype == 1)
                {
                    strConditionSet = strConditionSet + "$" + newData[0].ID;
                }
                SetControlsValue("1", strConditionSet);
            }
        }

        // Reads the selection back by walking every cell in row order and appending each select's
        // value. Because logic selects hold "$" or "|" and condition selects hold keys, this gives
        // text such as "5$7|9". With group two shown, the result is "(" + group one + ")" +
        // relation + "(" + group two + ")".
        string strCS = "";
        if (!trRelation.Visible)
        {
            for (int i = 0; i < tblConditions1.Rows.Count; i++)
            {
                for (int j = 0; j < tblConditions1.Rows[i].Cells.Count; j++)
                {
                    if (tblConditions1.Rows[i].Cells[j].Controls[0] is HtmlSelect)
                    {
                        strCS = strCS + ((HtmlSelect)tblConditions1.Rows[i].Cells[j].Controls[0]).Value;
                    }
                }
            }
        }
        else
        {
            strCS = strCS + "(";
            for (int i = 0; i < tblConditions1.Rows.Count; i++)
            {
                for (int j = 0; j < tblConditions1.Rows[i].Cells.Count; j++)
                {
                    if (tblConditions1.Rows[i].Cells[j].Controls[0] is HtmlSelect)
                    {
                        strCS = strCS + ((HtmlSelect)tblConditions1.Rows[i].Cells[j].Controls[0]).Value;
                    }
                }
            }

            strCS = strCS + ")" + rblRelation.SelectedValue + "(";
            // A failure while reading group two hides the group and keeps only group one in the
            // stored string, without rebuilding the rows again.
            try
            {
                for (int i = 0; i < tblConditions2.Rows.Count; i++)
                {
                    for (int j = 0; j < tblConditions2.Rows[i].Cells.Count; j++)
                    {
                        if (tblConditions2.Rows[i].Cells[j].Controls[0] is HtmlSelect)
                        {
                            strCS = strCS + ((HtmlSelect)tblConditions2.Rows[i].Cells[j].Controls[0]).Value;
                        }
                    }
                }
            }
            catch
            {
                trRelation.Visible = false;
                trConditionGroup.Visible = false;
                btnAddRelation.Text = "添加条件组";
                hideConditionCount2.Value = "0";
                // Substring takes the text between the leading "(" and the first ")". For example,
                // "(5$7)|(" becomes "5$7".
                hideConditionSetString.Value = strCS.Substring(1, strCS.IndexOf(')') - 1);
                return;
            }
            strCS = strCS + ")";
        }
        hideConditionSetString.Value = strCS;
    }

    /// <summary>
    /// Splits a group string into comma-separated tokens, alternating key runs and separators. For
    /// example, "12$5|30" becomes "12,$,5,|,30". The tokens are then assigned in order to every
    /// select of the chosen table, so condition selects get keys and logic selects get "$" or "|".
    /// The token count has to match the number of selects built from the counters.
    /// </summary>
    private void SetControlsValue(string ctrl, string strConditionSet)
    {
        char[] splitConditionSet = new char[strConditionSet.Length];
        for (int i = 0; i < strConditionSet.Length; i++)
        {
            splitConditionSet[i] = char.Parse(strConditionSet.Substring(i, 1));
        }

        string strCondition = "";
        for (int i = 0; i < splitConditionSet.Length; i++)
        {
            if (!char.IsNumber(splitConditionSet[i]))
            {
                strCondition = strCondition + "," + splitConditionSet[i];
            }
            else
            {
                string strInnerCondition = "";
                for (int j = i; j < splitConditionSet.Length; j++)
                {
                    if (char.IsNumber(splitConditionSet[j]))
                    {
                        strInnerCondition = strInnerCondition + splitConditionSet[j];
                        i = j;
                    }
                    else
                    {
                        i = j - 1;
                        break;
                    }
                }
                if (strCondition != "")
                {
                    strCondition = strCondition + "," + strInnerCondition;
                }
                else
                {
                    strCondition = strCondition + strInnerCondition;
                }
            }
        }
        string[] conditionArray = strCondition.Split(',');
        int p = 0;
        if (ctrl == "1")
        {
            for (int i = 0; i < tblConditions1.Rows.Count; i++)
            {
                for (int j = 0; j < tblConditions1.Rows[i].Cells.Count; j++)
                {
                    if (tblConditions1.Rows[i].Cells[j].Controls[0] is HtmlSelect)
                    {
                        ((HtmlSelect)tblConditions1.Rows[i].Cells[j].Controls[0]).Value = conditionArray[p].ToString();
                        // The index p moves across rows and cells together, so token order follows
                        // the order in which the selects were laid out.
                        p++;
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < tblConditions2.Rows.Count; i++)
            {
                for (int j = 0; j < tblConditions2.Rows[i].Cells.Count; j++)
                {
                    if (tblConditions2.Rows[i].Cells[j].Controls[0] is HtmlSelect)
                    {
                        ((HtmlSelect)tblConditions2.Rows[i].Cells[j].Controls[0]).Value = conditionArray[p].ToString();
                        p++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears the set editor to a single group-one row with group two hidden. Mode 3 makes the
    /// selection string just the first available condition key.
    /// </summary>
    protected void btnReset_Click(object sender, EventArgs e)
    {
        hideConditionCount1.Value = "1";
        hideConditionCount2.Value = "0";
        trRelation.Visible = false;
        trConditionGroup.Visible = false;
        btnAddRelation.Text = "添加条件组";
        ddlSelectConditionsDataBind(3);
    }
    #endregion
}
