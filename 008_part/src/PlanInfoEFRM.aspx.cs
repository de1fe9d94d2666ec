/*
 * Provides a form to create or edit one training plan, and the presence of the planId query value
 * picks between the two. On first load, InitData fills the type list and radio choices, and then
 * BindData loads an existing plan into the controls and keeps it in ViewState. btnSave_Click
 * validates the input, fills in placeholder dates for empty date fields, and rejects a name that
 * another plan already uses. It then either adds a new plan and tells the parent page to reload,
 * or updates the stored plan.
 */
using System;
using System.Web.UI;
using Winsteps.Validator;
using LMS.Model;
using LMS.BFL;

public partial class Plan_PlanInfoEFRM : Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The validator popup is set up once, on the first load, with a close time of 10000.
            WinVal win = new WinVal();
            win.CloseTime = 10000;
            win.SetValidator();
            // InitData must run before BindData, because BindData sets SelectedValue on the type
            // list and radio lists, and those items have to exist first.
            InitData();
            BindData();
        }
    }

    private void InitData()
    {
        // The "please select" entry with value 0 sits at the top of the list. btnSave_Click treats
        // 0 as no type chosen.
        ddlPlanType.Items.Insert(0, new System.Web.UI.WebControls.ListItem("请选择", "0"));
        System.Data.DataSet ds = PlanTypeBFL.Instance.GetPlanTypeDS("");
        if (ds.Tables[0].Rows.Count > 0)
        {
            // The list is filled as a tree by TypeID and ParentID, starting from parent "-1". When
            // there are no types, the user is told to add one first.
            Common.BindDropDownList(ddlPlanType, ds, "-1", "TypeID", "ParentID", "Name", -1, "");
        }
        else
        {
            Js.InfoArtMsg(this, "没有计划类型数据，请先添加！");
        }

        rblIsCanApply.Items.Insert(0, new System.Web.UI.WebControls.ListItem("是", "1"));
        rblIsCanApply.Items.Insert(1, new System.Web.UI.WebControls.ListItem("否", "0"));
        rblIsCanApply.Items[0].Selected = true;

        rblState.Items.Insert(0, new System.Web.UI.WebControls.ListItem("启用", "1"));
        rblState.Items.Insert(1, new System.Web.UI.WebControls.ListItem("停用", "0"));
        // New plans default to the second state choice, which has value 0.
        rblState.Items[1].Selected = true;
    }

    private void BindData()
    {
        if (!string.IsNullOrEmpty(Request.QueryString["planId"]))
        {
            Plan plan = PlanBFL.Instance.GetPlan(int.Parse(Request.QueryString["planId"].ToString()));
            // The loaded plan is kept in ViewState so that an edit-mode save updates the same
            // object. Fields that are not on the form, such as Deleted and StepType, then keep
            // their stored values.
            this.ViewState["Plan"] = plan;
            ddlPlanType.SelectedValue = plan.TypeID.ToString();
            txtPlanName.Text = plan.PlanName;
            txtDescrip.Text = plan.Descrip;

            if (plan.BeginTime != null)
            {
                // The placeholder begin date that btnSave_Click writes for an empty field is shown
                // as an empty box, so saving again without changes stores the same placeholder.
                if (plan.BeginTime.Value.ToString("yyyy-MM-dd") == "2000-01-01")
                {
                    txtBeginTime.Value = "";
                }
                else
                {
                    txtBeginTime.Value = plan.BeginTime.Value.ToString("yyyy-MM-dd");
                }
            }

            if (plan.EndTime != null)
            {
                // The end date works the same way with its own placeholder.
                if (plan.EndTime.Value.ToString("yyyy-MM-dd") == "2100-01-01")
                {
                    txtEndTime.Value = "";
                }
                else
                {
                    txtEndTime.Value = plan.EndTime.Value.ToString("yyyy-MM-dd");
                }
            }

            rblIsCanApply.SelectedValue = plan.IsCanApply.ToString();
            txtApplyNum.Text = plan.ApplyNum.ToString();
            rblState.SelectedValue = plan.State.ToString();
        }
    }

    protected void rblState_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        // The type list values are TypeIDs, and 0 means nothing was chosen.
        int typeId = int.Parse(ddlPlanType.SelectedValue);
        if (typeId == 0)
        {
            Js.InfoMsg(this, "计划类型不能为空！");
            ddlPlanType.Focus();
            return;
        }
        String planName = txtPlanName.Text.Trim();
        if (planName == "")
        {
            Js.InfoMsg(this, "计划名称不能为空！");
            txtPlanName.Focus();
            return;
        }
        // Both times start as placeholders, which means no limit at that end. An entered date
        // replaces only its own side.
        DateTime? beginTime = new DateTime?(DateTime.Parse("2000-1-1 0:00:00"));
        DateTime? endTime = new DateTime?(DateTime.Parse("2100-1-1 0:00:00"));
        if (txtBeginTime.Value != "" || txtEndTime.Value != "")
        {
            if (txtBeginTime.Value != "")
                beginTime = new DateTime?(DateTime.Parse(txtBeginTime.Value));
            if (txtEndTime.Value != "")
                endTime = new DateTime?(DateTime.Parse(txtEndTime.Value));
            // Equal times are rejected as well as a later begin. If only the end is entered, it is
            // checked against the placeholder begin.
            if (beginTime >= endTime)
            {
                Js.InfoMsg(this, "开始时间不能大于结束时间！");
                txtBeginTime.Focus();
                return;
            }
        }
        String descrip = txtDescrip.Text.Trim();
        int isCanApply = int.Parse(rblIsCanApply.SelectedValue);
        int applyNum = int.Parse(txtApplyNum.Text.Trim());
        int state = int.Parse(rblState.SelectedValue);
        DateTime now = DateTime.Now;
        // Single quotes are doubled so that the name stays inside the quoted literal of this
        // filter.
        System.Data.DataSet dsPlan = PlanBFL.Instance.GetPlanDS("  PlanName ='" + planName.Replace("'", "''") + "'");
        if (dsPlan.Tables[0].Rows.Count > 0)
        {
            if (Request.QueryString["planId"] != null)
            {
                // When editing, a match is allowed only if the first row found is this same plan.
                // Any other match, or any match when creating, stops the save.
                if (Request.QueryString["planId"].ToString() != dsPlan.Tables[0].Rows[0]["planid"].ToString())
                {
                    Js.InfoMsg(this, "系统中已经存在相同名字的培训计划！请修改！");
                    return;
                }
            }
            else
            {
                Js.InfoMsg(this, "系统中已经存在相同名字的培训计划！请修改！");
                return;
            }
        }
        if (string.IsNullOrEmpty(Request.QueryString["planId"]))
        {
            Plan plan = new Plan();
            plan.TypeID = new int?(typeId);
            plan.PlanName = planName;
            plan.Descrip = descrip;
            plan.BeginTime = beginTime;
            plan.EndTime = endTime;
            plan.IsCanApply = new int?(isCanApply);
            plan.ApplyNum = new int?(applyNum);
            plan.State = new int?(state);
            plan.Deleted = new int?(0);
            plan.LastWriteTime = new DateTime?(now);
            // New plans are created with StepType 2 and are not marked as deleted.
            plan.StepType = new int?(2);
            try
            {
                string planId = PlanBFL.Instance.AddPlan(plan).ToString();
                // The new id is written to the parent page's hidePlanId field, and then the
                // parent's btnBindData is clicked so the parent reloads with the new plan.
                string strScript = "art.dialog( {content:'新增计划成功！',lock:true,icon:'alert',width:'200px'},function(){ return true; });parent.document.getElementById('hidePlanId').value=" + planId + ";parent.document.getElementById('btnBindData').click();";
                Js.RegisterStartupScript(this, strScript);
            }
            catch
            {
                Js.InfoArtMsg(this, "新增计划失败！");
            }
        }
        else
        {
            Plan plan = (Plan)this.ViewState["Plan"];
            plan.TypeID = new int?(typeId);
            plan.PlanName = planName;
            plan.Descrip = descrip;
            plan.BeginTime = beginTime;
            plan.EndTime = endTime;
            plan.IsCanApply = new int?(isCanApply);
            plan.ApplyNum = new int?(applyNum);
            plan.State = new int?(state);
            plan.LastWriteTime = new DateTime?(now);
            try
            {
                PlanBFL.Instance.UpdatePlan(plan);
                Js.InfoArtMsg(this, "修改计划成功！", "succeed");
            }
            catch
            {
                Js.InfoArtMsg(this, "修改计划失败！");
            }
        }
    }
}
