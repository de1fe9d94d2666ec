/*
 * Creates or edits one condition for a training plan. The planid query value limits the activity
 * list, contype can preselect and lock the condition type, and conid puts the page in edit mode.
 * On the first request InitData fills both dropdowns before BindData selects the stored values.
 * The loaded Conditions object is kept in ViewState so the save handler updates that same record.
 * Saving checks the thresholds against the activity type and, after an edit, may set the plan's
 * state to 0.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;


using LMS.BFL;
using LMS.Model;



public partial class Plan_AddStepCon : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // InitData must run before BindData, because BindData sets SelectedValue on lists that
            // only InitData fills.
            InitData();
            if (this.Request.QueryString["conid"] != null)
            {
                this.BindData();
            }
        }
    }
    private void BindData()
    {
        Conditions conditions = ConditionsBFL.Instance.GetConditions(int.Parse(this.Request.QueryString["conid"].ToString()));
        // If no record matches the conid, the form keeps the defaults that InitData set.
        if (conditions != null)
        {
            ViewState["Conditions"] = conditions;
            this.ddlActivitys.SelectedValue = conditions.ActivityID.ToString();
            this.ddlConditionType.SelectedValue = conditions.ConditionType.ToString();
            this.txtGreaterEqual.Text = conditions.GreaterEqual;
            this.txtLessThan.Text = conditions.LessThan;
            // Activity and type are locked while editing, so the save handler reads back the
            // stored values from these lists.
            this.ddlActivitys.Enabled = false;
            this.ddlConditionType.Enabled = false;
            // Called again because InitData's call ran before the stored activity was selected;
            // this refreshes the unit labels for it.
            ddlActivitys_SelectedIndexChanged(this, null);
        }
    }
    private void InitData()
    {
        // Only the non-deleted activities of the plan in planid are listed; list values are
        // activity IDs, which later handlers parse as int.
        IList<Activity> activityList = ActivityBFL.Instance.GetActivityList(" and PlanID=" + int.Parse(this.Request.QueryString["planid"].ToString()) + " and Deleted=0");
        this.ddlActivitys.DataSource = activityList;
        this.ddlActivitys.DataTextField = "Name";
        this.ddlActivitys.DataValueField = "ID";
        this.ddlActivitys.DataBind();

        // Values 1, 2 and 3 are the condition types named in the save handler's comment.
        this.ddlConditionType.Items.Insert(0, new ListItem("活动通过", "1"));
        this.ddlConditionType.Items.Insert(1, new ListItem("计划完成", "2"));
        this.ddlConditionType.Items.Insert(2, new ListItem("共用条件", "3"));

        if (this.Request.QueryString["contype"] != null)
        {
            this.ddlConditionType.SelectedValue = this.Request.QueryString["contype"].ToString();
            this.ddlConditionType.Enabled = false;
        }
        // On a new condition this sets the unit labels for whichever activity is listed first.
        ddlActivitys_SelectedIndexChanged(this, null);
    }
    protected void btnSaveCondition_Click(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(this.txtGreaterEqual.Text.Trim()))
        {
            Js.InfoArtMsg(this, "条件名称不能为空");
            return;
        }
        // The bounds are compared as integers only when the upper bound is filled in; e.g. 60 and
        // 30 is rejected, 30 and 60 passes, and an empty upper bound skips the check.
        if (!string.IsNullOrEmpty(this.txtLessThan.Text.Trim()) && int.Parse(this.txtGreaterEqual.Text.Trim()) > int.Parse(this.txtLessThan.Text.Trim()))
        {
            Js.InfoArtMsg(this, "“大于等于条件”不能大于“小于条件”");
            return;
        }


        //条件类型，活动通过-1，计划完成-2，共用条件-3
        int conditionType = int.Parse(this.ddlConditionType.SelectedValue);
        int planid = int.Parse(this.Request.QueryString["planid"].ToString());
        int activityid = int.Parse(this.ddlActivitys.SelectedValue);
        // The type is read from the database for the selected activity, not from the dropdown.
        int atype = ActivityBFL.Instance.GetActivity(int.Parse(this.ddlActivitys.SelectedValue)).Type.Value;
        string greaterEqual = this.txtGreaterEqual.Text.Trim();
        string lessThan = this.txtLessThan.Text.Trim();
        DateTime lastWriteTime = DateTime.Now;

        // Type 4 activities are always refused; for every type other than 1 the lower bound is
        // capped at 100, so 120 is rejected for type 2 but accepted for type 1.
        if (atype == 4)   //线下活动
        {
            Js.InfoArtMsg(this, "不能配置线下活动作为培训计划的条件！");

            return;
        }
        else if (!atype.Equals(1))  //非课程
        {
            if (int.Parse(greaterEqual) > 100)
            {
                Js.InfoArtMsg(this, "“大于等于条件”不能大于100分");
                return;
            }
        }
        Conditions conditions;
        // Without conid a new record is created; otherwise the object BindData stored in ViewState
        // is changed in place, keeping its key and any fields not set here.
        if (this.Request.QueryString["conid"] == null)
        {
            conditions = new Conditions
            {
                ConditionType = conditionType,
                PlanID = planid,
                ActivityID = activityid,
                ActivityType = atype,
                GreaterEqual = greaterEqual,
                LessThan = lessThan,
                LastWriteTime = lastWriteTime
            };
            // A failure is reported only as an alert; the exception itself is discarded.
            try
            {
                ConditionsBFL.Instance.AddConditions(conditions);
                Js.InfoArtMsg(this, "新增条件成功！", "succeed");

            }
            catch
            {
                Js.InfoArtMsg(this, "新增条件失败！");
            }
        }
        else
        {
            conditions = (Conditions)ViewState["Conditions"];
            conditions.ConditionType = conditionType;
            conditions.PlanID = planid;
            conditions.ActivityID = activityid;
            conditions.ActivityType = atype;
            conditions.GreaterEqual = greaterEqual;
            conditions.LessThan = lessThan;
            conditions.LastWriteTime = lastWriteTime;
            try
            {
                ConditionsBFL.Instance.UpdateConditions(conditions);
                //如果修改前是完成条件，修改后变成共用条件或者活动通过，那么检测计划下面是否还有完成条件，如果没有自动设为停用状态
                if (ConditionsBFL.Instance.GetConditionsList(" and PlanID=" + planid + " and ConditionType<>1").Count == 0)
                {
                    PlanBFL.Instance.UpdateState(int.Parse(this.Request.QueryString["planid"].ToString()), 0);
                    Js.InfoArtMsg(this, "修改条件成功！由于此计划已无完成条件，自动转化为停用状态。", "succeed");
                }
                else
                {
                    Js.InfoArtMsg(this, "修改条件成功！", "succeed");
                }
            }
            catch
            {
                Js.InfoArtMsg(this, "修改条件失败！");
            }

        }

    }
    /// <summary>
    /// Also called with null EventArgs from InitData and BindData; an empty selection, as when the
    /// plan has no activities, returns early, and types other than 1 and 2 leave the labels as they
    /// were.
    /// </summary>
    protected void ddlActivitys_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(this.ddlActivitys.SelectedValue))
        {
            return;
        }
        Activity act = ActivityBFL.Instance.GetActivity(int.Parse(this.ddlActivitys.SelectedValue));
        if (act != null)
        {
            if (act.Type.Equals(1))  //课程
            {
                this.lblUnit.Text = "分钟（学习时间）";
                this.lblUnit0.Text = "分钟（学习时间）";
            }
            if (act.Type.Equals(2))  //考试
            {
                this.lblUnit.Text = "分（考试分数）";
                this.lblUnit0.Text = "分（考试分数）";
            }
        }


    }
}
