/*
 * Shows a read-only summary of the plan named by the planId query value and lets the user enable
 * it. On first load it fills labels from the plan and its type and binds the plan's non-deleted
 * activities to a grid. Enabling requires no unconfigured activities and at least one done
 * condition. If either check fails, state 0 is written; otherwise state 1 is written.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LMS.Model;
using LMS.BFL;

public partial class Plan_PlanPreview : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Binding runs only on the first request, so the button postbacks don't query the data
        // again.
        if (!IsPostBack)
        {
            BindData();
            BindActivity();
        }
    }
    private void BindActivity()
    {
        // int.Parse makes sure the id joined into the filter text is numeric; a missing or
        // non-numeric value throws before the query runs.
        IList<LMS.Model.Activity> dt = ActivityBFL.Instance.GetActivityList(" and PlanID=" + int.Parse(Request.QueryString["planid"].ToString()) + " and Deleted=0");
        gvActivity.DataSource = dt;
        gvActivity.DataBind();
    }
    private void BindData()
    {
        LMS.Model.Plan p = PlanBFL.Instance.GetPlan(int.Parse(Request.QueryString["planId"].ToString()));
        lblPlanName.Text = p.PlanName;
        lblBeginTime.Text = p.BeginTime.Value.ToString("yyyy-MM-dd");
        lblEndTime.Text = p.EndTime.Value.ToString("yyyy-MM-dd");
        lblIsCanApply.Text = p.IsCanApply.ToString();
        lblApplyNum.Text = p.ApplyNum.ToString();
        // StepType values 1, 2 and 3 each pick a label; any other value leaves the label as set in
        // markup.
        if (p.StepType==1)
        {
            lblStepType.Text = "松散型";
        }
        if (p.StepType == 2)
        {
            lblStepType.Text = "线型";
        }
        if (p.StepType == 3)
        {
            lblStepType.Text = "自定义型";
        }
        
        // This replaces the raw number written above: 1 gives the yes text and any other value
        // gives the no text.
        if (p.IsCanApply==1)
        {
            lblIsCanApply.Text = "是";
        }
        else
        {
            lblIsCanApply.Text = "否";
        }
        
        LMS.Model.PlanType pt = PlanTypeBFL.Instance.GetPlanType(p.TypeID.Value);
        lblTypeName.Text = pt.Name;
    }
    private void DoOn()
    {
        try
        {
            string planID = Request.QueryString["planId"].ToString();
            // Each failed check also writes state 0, so a plan that fails validation ends up
            // disabled rather than keeping its earlier state.
            if (PlanBFL.Instance.GetUnSetActivityOfPlan(planID) > 0)
            {
                Js.InfoArtMsg(this, "此计划中还有未配置好的活动，不能设为启用！\\r\\n请在【配置活动】步骤中设置。");
                PlanBFL.Instance.UpdateState(int.Parse(Request.QueryString["planid"].ToString()), 0);
                return;
            }
            if (PlanBFL.Instance.GetDoneConditionCountOfPlan(planID) < 1)
            {
                Js.InfoArtMsg(this, "此计划中没有计划的完成条件，不能设为启用！\\r\\n请在【配置流程】步骤中设置。");
                PlanBFL.Instance.UpdateState(int.Parse(Request.QueryString["planid"].ToString()), 0);
                return;
            }
            PlanBFL.Instance.UpdateState(int.Parse(planID), 1);
            Js.InfoArtMsg(this, "计划启用成功!", "succeed");
        }
        catch
        {
            // An exception from any check or update ends up here and shows only a generic failure
            // message.
            Js.InfoArtMsg(this, "设置启用失败!");
        }
    }
    protected void btnOn_Click(object sender, EventArgs e)
    {
        DoOn();
    }
    protected void btnOff_Click(object sender, EventArgs e)
    {
        try
        {
            Js.InfoArtMsg(this, "设置停用成功！", "succeed");
        }
        catch
        {
            Js.InfoArtMsg(this, "设置停用失败!");
        }
    }
}
