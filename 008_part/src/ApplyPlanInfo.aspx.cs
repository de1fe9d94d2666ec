/*
 * Shows one training plan to the signed-in user and lets them apply for it. On first load,
 * BindData reads the plan id from the query string and fills the plan labels. It then disables the
 * apply and registration buttons based on the plan's expiry and apply flag, the user's earlier
 * registration or application and its audit result, the applicant limit, and whether the plan was
 * already assigned to the user. BindActivities then lists the plan's activities. The apply button
 * only opens a dialog, and that dialog's confirm button calls Add, which saves the application.
 */
using LMS.BFL;
using LMS.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Web.UI.WebControls;
 
using LMS;
using SMART_Authority;

public partial class Plan_ApplyPlanInfo : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // BindData runs first and may return early, but that return only leaves BindData, so
            // the activity grid is still bound.
            BindData();
            BindActivities();
        }
    }

    #region 获取活动list
    /// <summary>
    /// 获取活动list
    /// </summary>
    private void BindActivities()
    {
        // Needs a numeric id in the query string, and there is no null check here, so a missing or
        // non-numeric id throws.
        DataSet ds = ActivityBFL.Instance.GetActivityDS(" deleted=0 and PlanID = " + int.Parse(Request.QueryString["id"].ToString()));
        gvActivity.DataSource = ds;
        gvActivity.DataBind();
    }
    #endregion

    #region 获取计划申请信息
    /// <summary>
    /// 绑定计划数据
    /// </summary>
    private void BindData()
    {
        string sUserID = this.SysAccess.UserId;
        if (Request.QueryString["id"] != null)
        {
            int id = int.Parse(Request.QueryString["id"].ToString());
            // A non-zero a later disables registration, and a non-zero b opens the
            // application-status block.
            int a = ApplyPlanBFL.Instance.CheckPlan(id, sUserID, 2);//报名成功
            int b = ApplyPlanBFL.Instance.CheckPlan(id, sUserID, 1);//申请成功
            // Only the first returned row is read below for the reason, audit result and audit
            // cause.
            DataTable dt =ApplyPlanBFL.Instance.GetApplyPlanDS(" a.PlanID=" + id + " and a.UserID='" + this.SysAccess.UserId + "' ").Tables[0];
            // Only a result of exactly 1 is treated further down as the applicant limit being
            // reached.
            int count = ApplyPlanBFL.Instance.CheakAppCount(id);
            Plan planModel = PlanBFL.Instance.GetPlan(id);
            lblPlanName.Text = planModel.PlanName;
            lblType.Text = GetPlanTypeName(int.Parse(planModel.TypeID.ToString()));
            lblBeginTime.Text = planModel.BeginTime.ToString();
            lblEndTime.Text = planModel.EndTime.ToString();
            #region 判断计划时间和该用户的情况
            // The end time counts as expired once it is equal to or earlier than now, so a plan
            // ending this very moment cannot be applied for.
            if (planModel.EndTime <=  DateTime.Now)
            {
                btnApply.Enabled = false;
                Js.InfoArtMsg(this, "该计划已经过期，暂不能申请！");
            }
            #endregion
            lblDescrip.Text = planModel.Descrip;
            lblState.Text = GetPlanState(int.Parse(planModel.State.ToString()));
            lblIsCanApply.Text = GetIsCanApply(int.Parse(planModel.IsCanApply.ToString()));

            #region
            // This compares the label text just set from GetIsCanApply, so it only matches while
            // that method returns this exact wording.
            if (lblIsCanApply.Text == "不允许")
            {
                btnApply.Enabled = false;
            }
            if (a != 0)
            {
                btnRegistration.Enabled = false;
                Js.InfoArtMsg(this, "您已经报名！");
            }
            //判断计划申请状态
            if (b != 0)
            {
                btnApply.Enabled = false;
                if (dt.Rows.Count != 0)
                {
                    btnApply.Enabled = false;
                    trZT.Style.Add("display", "block");
                    lblYY.Text = dt.Rows[0]["ApplyTrainAetiology"].ToString();
                    // IsPass 0 is pending and 1 is passed. Both return at once, which skips the
                    // applicant-limit and assignment checks below.
                    if (dt.Rows[0]["IsPass"].ToString() == "0")
                    {
                        lblZT.Text = "未审批";
                        trNYY.Style.Add("display", "none");
                        Js.InfoArtMsg(this, "您已经申请了计划,正处于审批中，请耐心等待！");
                        return;
                    }
                    else if (dt.Rows[0]["IsPass"].ToString() == "1")
                    {
                        lblZT.Text = "通过";
                        trNYY.Style.Add("display", "none");
                        Js.InfoArtMsg(this, "您已经申请的计划已经通过审批！");
                        return;
                    }
                    else if (dt.Rows[0]["IsPass"].ToString() == "2")
                    {
                        lblZT.Text = "未通过";
                        trNYY.Style.Add("display", "block");
                        lblNYY.Text = dt.Rows[0]["AuditCause"].ToString();
                        Js.InfoArtMsg(this, "您已经申请了计划,没有通过审批！您也可以再次申请！");
                        // A rejected application may be resubmitted. For example, if the end time
                        // is tomorrow and applying is allowed, the button is enabled again. The
                        // limit and assignment checks below can still disable it.
                        btnApply.Enabled = planModel.EndTime > DateTime.Now && lblIsCanApply.Text != "不允许";
                    }
                }
                else
                {
                    trZT.Style.Add("display", "none");
                    trNYY.Style.Add("display", "none");
                    trYY.Style.Add("display", "none");
                }
            }
            #endregion

            // Returning here skips the assignment check.
            if (count == 1)
            {
                btnApply.Enabled = false;
                Js.InfoArtMsg(this, "该计划已经超过了申请人数限度，暂不能申请！");
                return;
            }
            //先判断该计划是不是被分配过
            IList<string> list = PlanBFL.Instance.GetUserListByPlanID(Request.QueryString["id"].ToString());
            // The flag becomes true if the user's id appears anywhere in the list of users
            // assigned to the plan.
            bool flag = false;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == this.SysAccess.UserId)
                {
                    flag = true;
                }
            }
            if (flag)
            {
                btnApply.Enabled = false;
                Js.InfoArtMsg(this, "您已经被分配了该计划，请认真学习！");
            }
        }

    }
    #endregion

    #region 获取计划类别
    /// <summary>
    /// 获取计划类型
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public string GetPlanTypeName(int str)
    {
        // The type name comes from the type record looked up by id.
        return LMS.BFL.PlanTypeBFL.Instance.GetPlanType(str).Name;
    }
    #endregion
    #region 判断计划状态
    /// <summary>
    /// 判断计划状态
    /// </summary>
    /// <param name="sta"></param>
    /// <returns></returns>
    public string GetPlanState(int sta)
    {
        // Only 1 means available, and every other value shows as unavailable.
        if (sta == 1)
        {
            return "可用";
        }
        return "不可用";
    }
    #endregion

    #region 判断计划是否可以报名
    /// <summary>
    /// 判断计划是否可以报名
    /// </summary>
    /// <param name="sta"></param>
    /// <returns></returns>
    public string GetIsCanApply(int sta)
    {
        // Only 1 allows applying, and any other value shows the not-allowed text.
        if (sta == 1)
        {
            return "允许";
        }
        return "不允许";
    }
    #endregion

    #region
    //申请计划
    protected void btnApply_Click(object sender, EventArgs e)
    {
        // This only shows the dialog and overlay. The record is saved by btnAdd_Click.
        divNum.Style.Add("display", "block");
        LayerAll.Style.Add("display", "block");
    }
    //返回
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        // Passes the list's page index back when present, so the list reopens on the same page.
        if (Request.QueryString["pageIndex"] != null)
        {
            Response.Redirect("ApplyPlanLFRM.aspx?pageIndex=" + Request.QueryString["pageIndex"]);
        }
        else
        {
            Response.Redirect("ApplyPlanLFRM.aspx");
        }
    }
    //申请的确定按钮
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        // ApplyType 1 is the same type BindData checks with CheckPlan(id, user, 1).
        Add(1);
    }
    //申请的取消按钮
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        divNum.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");
    }
    //报名计划
    protected void btnRegistration_Click(object sender, EventArgs e)
    {

    }
    //添加方法
    private void Add(int type)
    {
        // A new application starts pending (IsPass 0), with empty auditor id and cause.
        ApplyPlan aplan = new ApplyPlan();
        aplan.UserID = this.SysAccess.UserId;
        aplan.ApplyType = type;
        aplan.ApplyTime = System.DateTime.Now;
        aplan.AuditerID = "";
        aplan.AuditCause = "";
        aplan.ApplyTrainAetiology = txtApplyTrainAetiology.Text;
        aplan.AuditTime = System.DateTime.Now;
        aplan.Deleted = 0;
        aplan.IsPass = 0;
        aplan.LastWriteTime = System.DateTime.Now;
        if (Request.QueryString["id"] != null)
        {
            aplan.PlanID = int.Parse(Request.QueryString["id"].ToString());
        }

        #region
        try
        {
            // If the user has a rejected application (IsPass=2) for this plan, that record is
            // updated instead of a second one being inserted. A missing id makes int.Parse throw
            // here, which the catch turns into the failure message.
            DataTable dt = ApplyPlanBFL.Instance.GetApplyPlanDS(" a.UserID='" + this.SysAccess.UserId + "' and a.PlanID=" + int.Parse(Request.QueryString["id"].ToString()) + " and IsPass=2").Tables[0];
            if (dt.Rows.Count != 0)
            {
                ApplyPlanBFL.Instance.UpdateTwoApplyPlan(aplan);//更新sourceID+planID;
            }
            else
            {
                ApplyPlanBFL.Instance.AddApplyPlan(aplan);//新增
            }
            // After success, the dialog closes and its inputs and the apply button are disabled,
            // so the same page cannot submit again.
            Js.InfoArtMsg(this, "申请成功！", "succeed");
            divNum.Style.Add("display", "none");
            LayerAll.Style.Add("display", "none");
            //申请资料也隐藏 
            txtApplyTrainAetiology.Enabled = false;
            btnAdd.Enabled = false;
            btnApply.Enabled = false;
            txtApplyTrainAetiology.Text = "";
        }
        catch
        {
            // Any exception from the lookup or the save lands here, and the dialog stays open.
            Js.InfoArtMsg(this, "申请失败！", "error");
        }
        #endregion
    }

    #endregion


    //绑定数据
    protected void gvActivity_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The row's previous background is kept in the page-level script variable c, so the
            // mouseout handler can restore it.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#BED4E9'");//当鼠标停留时更改背景色
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");//当鼠标移开时还原背景色
            // Maps the activity type code in the second column to a label. Once a cell is
            // replaced, the later checks no longer match, and codes outside 1–4 are left as they
            // are.
            if (e.Row.Cells[1].Text == "1")
            {
                e.Row.Cells[1].Text = "学习";
            }
            if (e.Row.Cells[1].Text == "2")
            {
                e.Row.Cells[1].Text = "考试";
            }
            if (e.Row.Cells[1].Text == "3")
            {
                e.Row.Cells[1].Text = "作业";
            }
            if (e.Row.Cells[1].Text == "4")
            {
                e.Row.Cells[1].Text = "线下";
            }
            
        }
    }

   
}
