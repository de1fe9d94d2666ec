/*
 * Lets an auditor review one plan application and approve or reject it. On first load, BindData
 * takes the plan id and the ApplyID from the query string, shows the applicant's name and
 * position, the plan details, the stated reason and the audit result, and keeps the loaded
 * application in ViewState. BindActivities then lists the plan's activities. The approve and
 * reject buttons read that stored application on postback, set its IsPass, save it, and schedule
 * the page to close.
 */
using LMS.BFL;
using LMS.Model;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using SMART_Authority;
using LMS;

public partial class Plan_lkPlanInfo : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Setting Expires to 0 marks the response as already expired, so the browser does not
        // reuse a cached copy.
        Response.Expires = 0;
        if (!IsPostBack)
        {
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
        // Needs a numeric id in the query string, and a missing value throws here.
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
            // ApplyID is also required, and a missing or non-numeric value throws.
            int applyID = int.Parse(Request.QueryString["ApplyID"].ToString());
            ApplyPlan aplanModel = ApplyPlanBFL.Instance.GetApplyPlan(applyID);
            // The approve and reject handlers read the application from ViewState on postback, so
            // it must be stored on the first load.
            this.ViewState["ApplyPlan"] = aplanModel;
            AuthorityServiceClient authoritybll = new AuthorityServiceClient();
            SMART_Authority.Model.User usermodel = authoritybll.GetUserById(aplanModel.UserID); ;
            // The user label stays unset when the authority service finds no user for the
            // application's UserID.
            if (usermodel != null)
            {
                lblUser.Text = usermodel.UserCName + " " + authoritybll.GetUserPosition(usermodel.ID);
            }

            Plan planModel = PlanBFL.Instance.GetPlan(id);
            lblPlanName.Text = planModel.PlanName;
            lblType.Text = GetPlanTypeName(int.Parse(planModel.TypeID.ToString()));
            lblBeginTime.Text = planModel.BeginTime.ToString();
            lblEndTime.Text = planModel.EndTime.ToString();
            lblDescrip.Text = planModel.Descrip;
            lblState.Text = GetPlanState(int.Parse(planModel.State.ToString()));
            lblIsCanApply.Text = GetIsCanApply(int.Parse(planModel.IsCanApply.ToString()));

            #region
            //判断计划报名状态
            lblYY.Text = aplanModel.ApplyTrainAetiology;
            // GetISpass maps 0, 1 and 2, and any other value shows as empty text.
            lblZT.Text = GetISpass(int.Parse(aplanModel.IsPass.ToString()));
            if (aplanModel.IsPass.ToString() == "1")
            {
                trNYY.Style.Add("display", "none");
            }
            else
            {
                trNYY.Style.Add("display", "block");
            }
            lblNYY.Text = aplanModel.AuditCause;
            trNYY.Style.Add("display", "none");
            #endregion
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
        return LMS.BFL.PlanTypeBFL.Instance.GetPlanType(str).Name;
    }
    #endregion

    #region 判断计划报名状态 
    /// <summary>
    /// 判断计划报名状态 
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    public string GetISpass(int i)
    {
        // Values other than 0, 1 or 2 return the empty string.
        string b = "";
        if (i == 0)
        {
            b = "未审核";
        }
        else if (i == 1)
        {
            b = "通过";
        }
        else if (i == 2)
        {
            b = "未通过";
        }
        return b;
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
        // Only 1 means available.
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
        // Only 1 allows applying.
        if (sta == 1)
        {
            return "允许";
        }
        return "不允许";
    }
    #endregion

    //绑定数据
    protected void gvActivity_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#BED4E9'");//当鼠标停留时更改背景色
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");//当鼠标移开时还原背景色
            // Same mapping as the apply page: codes 1–4 become labels, and other codes stay as
            // they are.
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




    protected void btnYes_Click(object sender, EventArgs e)
    {
        // The record written here is the copy stored when the page first loaded, with only IsPass
        // changed to 1 (passed).
        ApplyPlan aplanModel = (ApplyPlan)this.ViewState["ApplyPlan"];
        aplanModel.IsPass = 1;
        ApplyPlanBFL.Instance.UpdateApplyPlan(aplanModel);
        Js.InfoArtMsg(this, "审核成功！您同意了该申请！", "succeed");
        // Runs the client function myClose after 2000 ms, which leaves time to read the message.
        Js.RegisterStartupScript(this, "window.setTimeout(myClose,2000);");
    }
    protected void btnNo_Click(object sender, EventArgs e)
    {
        ApplyPlan aplanModel = (ApplyPlan)this.ViewState["ApplyPlan"];
        // IsPass 2 marks the application as rejected, and AuditCause keeps its loaded value. On
        // the apply page, a rejection lets the user apply again, and that application updates this
        // record.
        aplanModel.IsPass = 2;
        ApplyPlanBFL.Instance.UpdateApplyPlan(aplanModel);
        Js.InfoArtMsg(this, "审核成功！您拒绝了该申请！", "succeed");
        Js.RegisterStartupScript(this, "window.setTimeout(myClose,2000);");

    }
}
