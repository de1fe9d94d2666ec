/*
 * Lists plan applications for audit and lets a user holding the ApprovalPlanSEE right approve or
 * reject them one at a time or in batches. BindData builds a WHERE clause from the status dropdown
 * and an escaped name, fetches one page through ApplyPlanBFL and binds it to the pager and the
 * grid. RowDataBound replaces user IDs with names, formats the pass count and hides the action
 * matching each row's status. Approving writes at once; rejecting stores a prepared ApplyPlan in
 * ViewState and opens a reason popup, which btnEnter_Click completes.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using LMS.Model;
using LMS.BFL;
using LMS;
using SMART.Web.Tool;

public partial class Plan_ApprovalPlan : LMS.PageBase
{
    /// <summary>
    /// One authority service client per page instance, used to look up a user name for every bound
    /// row.
    /// </summary>
    AuthorityServiceClient client = new AuthorityServiceClient();
    /// <summary>
    /// Starts at 1 on every request; only AspNetPager1_PageChanging and btnArtRefresh_Click change
    /// it before BindData, so search, filter and audit rebinds go through this value of 1.
    /// </summary>
    private int pageIndex = 1;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Hidden with CSS instead of Visible=false, so the button is still rendered and can still
        // post back.
        btnArtRefresh.Style["display"] = "none";
        //js弹出提示框
        btnBatch.Attributes.Add("onclick", "return confirm('您确定要批量通过?');");
        btnBatchNo.Attributes.Add("onclick", "return confirm('您确定要批量拒绝?');");
        //判读是否具有权限
        if (!CheckRight("ApprovalPlanSEE"))
        {
            Response.Redirect("~/Err_NoRight.aspx");
        }
        // Written on every request, postbacks included, before any event handler runs.
        ViewState["pageIndex"] = 1;
        if (!IsPostBack)
        {
            BindData();
        }
      
    }

    /// <summary>
    /// 绑定GridView
    /// </summary>
    private void BindData()
    {
        int pageCount;
        int recordCount;
        int pageSize = 10;
        // Only rows not deleted in tables a and c, with c.state 1 and an EndTime not yet passed,
        // are listed; the other filters are appended with and.
        string sqlWhere = "a.Deleted=0 and c.deleted=0 and c.state=1 and EndTime>='" + DateTime.Now + "'";
        string name = EscapeLikeLiteral(txtName.Text.Trim());
        // A status of -1 means all statuses. The name test uses the untrimmed text, so a name of
        // only spaces adds LIKE '%%', which matches every non-null PlanName.
        if (ddlState.SelectedValue != "-1")
        {
            if (!string.IsNullOrEmpty(txtName.Text))
            {
                sqlWhere += " and a.IsPass=" + int.Parse(ddlState.SelectedValue) + " and PlanName like '%" + name + "%'";
            }
            else
            {
                sqlWhere += " and a.IsPass=" + int.Parse(ddlState.SelectedValue);
            }

        }
        else
        {
            if (!string.IsNullOrEmpty(txtName.Text))
            {
                sqlWhere += " and PlanName like '%" + name + "%'";
            }
        }
        DataTable dt;
        // Table 1 of the returned set holds the page's rows; recordCount feeds the pager's total.
        dt = ApplyPlanBFL.Instance.GetAppApplyPlan(sqlWhere, pageSize, pageIndex, out recordCount, out pageCount).Tables[1];
        this.myAspNetPager.RecordCount = recordCount;
        this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + this.myAspNetPager.RecordCount + "</font> 条记录";

        // The grid's own PageIndex follows ViewState, while the rows actually fetched follow the
        // pageIndex field.
        gvApplyPlan.PageIndex = (int.Parse(this.ViewState["pageIndex"].ToString()) - 1);


        this.myAspNetPager.PageSize = pageSize;
        this.myAspNetPager.CurrentPageIndex = pageIndex;




        this.gvApplyPlan.DataSource = dt;
        this.gvApplyPlan.DataBind();
    }

    /// <summary>
    /// Makes a value literal inside a quoted LIKE pattern: quotes are doubled and [, % and _ are
    /// bracketed. [ is handled first so the brackets added for % and _ are not escaped again; e.g.
    /// 50%_a'b becomes 50[%][_]a''b.
    /// </summary>
    private static string EscapeLikeLiteral(string value)
    {
        return value.Replace("'", "''").Replace("[", "[[]").Replace("%", "[%]").Replace("_", "[_]");
    }

    /// <summary>
    /// DataKeys Values[0] is the application ID. Any exception while finding the row or in the
    /// reject branch is swallowed by the outer catch, with no message.
    /// </summary>
    protected void gvApplyPlan_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string id = string.Empty;
        ApplyPlan appPlan = new ApplyPlan();
        try
        {
            Control ctr = e.CommandSource as Control;
            GridViewRow currentRow = (GridViewRow)ctr.NamingContainer;
            int rowIndex = currentRow.RowIndex;
            id = gvApplyPlan.DataKeys[rowIndex].Values[0].ToString();
            appPlan.AuditerID = SysAccess.UserId; //审核人
            appPlan.AuditTime = DateTime.Now; //审核时间
            appPlan.ApplyID = int.Parse(id);
            appPlan.LastWriteTime = DateTime.Now; //最后修改时间
            appPlan.AuditCause = txtCause.Text;
            // This is the same object that IsPass 2 is set on below for a rejection;
            // btnEnter_Click reads it back once a reason is entered.
            ViewState["applyplan"] = appPlan;
            //通过
            if (e.CommandName.ToLower().Equals("yes"))
            {
                try
                {
                  
                    // AuditCause is whatever the reason box holds at this moment.
                    appPlan.IsPass = 1; //0临时1通过2拒绝

                    ApplyPlanBFL.Instance.UpdateApplyPlan(appPlan);

                    js.MessageBox(this, "审核成功！通过！");
                    BindData();

                }
                catch
                {
                    js.MessageBox(this, "审核失败！");
                }
            }
            // A rejection writes nothing yet; it only shows the reason popup and its overlay.
            if (e.CommandName.ToLower().Equals("no"))
            {
                appPlan.IsPass = 2; //0临时1通过2拒绝
                divNum.Style.Add("display", "block");
                LayerAll.Style.Add("display", "block");

            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// For each data row this calls both ApplyPlanBFL and the authority service, so a full 10-row
    /// page makes ten calls of each.
    /// </summary>
    protected void gvApplyPlan_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {

            // The previous background is kept in a script variable c so onmouseout can restore it.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#BED4E9'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            CheckBox ckbox = (CheckBox)e.Row.FindControl("chkSel");
            LinkButton lbYes = (LinkButton)e.Row.FindControl("lbtnYes");
            LinkButton lbNo = (LinkButton)e.Row.FindControl("lbtnNo");
            lbYes.Attributes.Add("onclick", "return confirm('您确定要审核通过?');");
            lbNo.Attributes.Add("onclick", "return confirm('您确定要审核不通过?');");
            // Values[1] is the plan ID, used to count the applicants already passed for that plan.
            int planId = int.Parse(gvApplyPlan.DataKeys[e.Row.RowIndex].Values[1].ToString());
            int planApplyCountPass = ApplyPlanBFL.Instance.GetApplyCountPass(planId);//通过人数
            SMART_Authority.Model.User user;
            if (e.Row.Cells[1].Text != "")
            {
                // If the lookup returns null, reading UserCName throws and the catch leaves the ID
                // in the cell.
                user = client.GetUserById(e.Row.Cells[1].Text.ToString().Trim());
                try
                {
                    e.Row.Cells[1].Text = user.UserCName;
                }
                catch
                {
                    e.Row.Cells[1].Text = e.Row.Cells[1].Text;
                }
            }

            // E.g. 5 passed with a limit of 30 shows 5/30; with a limit of 0 it shows 5/ followed
            // by the no-limit text.
            if (e.Row.Cells[6].Text == "0")   //数据库里面没有设置限定人数
            {
                e.Row.Cells[6].Text = planApplyCountPass.ToString() + "/不限"; //已经报名人数不限
            }
            else
            {
                e.Row.Cells[6].Text = planApplyCountPass.ToString() + "/" + e.Row.Cells[6].Text;
            }

            // Hides the button for the outcome the row already has, leaving only the other action.
            if (e.Row.Cells[7].Text == "通过")
            {
                lbYes.Visible = false;

            }
            else if (e.Row.Cells[7].Text == "不通过")
            {
                lbNo.Visible = false;
            }

            // Cells of 20 or more characters are passed to Common.CutString with a length of 20.
            if (e.Row.Cells[4].Text.Length >= 20)
            {
                e.Row.Cells[4].Text = Common.CutString(e.Row.Cells[4].Text, 20);
            }
        }
    }


    protected void btnSearch_Click(object sender, EventArgs e)
    {
        BindData();
    }
    /// <summary>
    /// 翻页
    /// </summary>
    /// <param name="src"></param>
    /// <param name="e"></param>
    protected void AspNetPager1_PageChanging(Object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        // The new page goes into both the field BindData reads and ViewState.
        this.pageIndex = e.NewPageIndex;
        this.ViewState["pageIndex"] = this.pageIndex;
        BindData();
    }
    protected void btnEnter_Click(object sender, EventArgs e)
    {

        try
        {
            // An empty reason keeps the popup open and writes nothing. If ViewState holds no
            // application, the null object throws and the catch shows the failure alert.
            if (txtCause.Text != "")
            {
                divNum.Style.Add("display", "none");
                LayerAll.Style.Add("display", "none");
                ApplyPlan appPlan = (ApplyPlan)ViewState["applyplan"];
                appPlan.AuditCause = txtCause.Text;
                ApplyPlanBFL.Instance.UpdateApplyPlan(appPlan);

                Js.InfoArtMsg(this, "审核成功！", "succeed");
                txtCause.Text = "";
                BindData();
            }
            else
            {
                Js.InfoArtMsg(this, "请您填写不通过的原因！");
            }
        }
        catch
        {
            Js.InfoArtMsg(this, "审核失败！");
        }

    }
    protected void ddlState_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindData();
    }
    /// <summary>
    /// Closes the popup without writing; the prepared application stays in ViewState until the next
    /// row command replaces it.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        divNum.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");
    }
    protected void btnBatch_Click(object sender, EventArgs e)
    {
        // isTg counts the checked rows; zero shows a prompt instead of rebinding.
        int isTg = 0;
        ApplyPlan appPlan = new ApplyPlan();
        foreach (GridViewRow gri in this.gvApplyPlan.Rows)
        {
            CheckBox ck = (CheckBox)gri.FindControl("chkSel");
            if (ck.Checked)
            {
                isTg++;
                // One ApplyPlan is overwritten for each checked row before that row's update;
                // DataKey.Value is the first key, the application ID.
                appPlan.ApplyID = int.Parse(gvApplyPlan.DataKeys[gri.RowIndex].Value.ToString());
                appPlan.AuditerID = SysAccess.UserId; //审核人
                appPlan.AuditTime = DateTime.Now; //审核时间
                appPlan.IsPass = 1;
                appPlan.LastWriteTime = DateTime.Now; //最后修改时间
                appPlan.AuditCause = txtCause.Text;

                try
                {
                    // Each row is written by its own call and gets its own alert, so a later
                    // failure does not skip rows already written.
                    ApplyPlanBFL.Instance.UpdateApplyPlan(appPlan);
                    Js.InfoArtMsg(this, "批量通过成功！", "succeed");

                }

                catch
                {
                    Js.InfoArtMsg(this, "批量通过失败！");
                }
            }
        }
        if (isTg == 0)
        {
            Js.InfoArtMsg(this, "请至少选择一项操作！");

        }
        else
        {
            BindData();
        }


    }
    /// <summary>
    /// Works like btnBatch_Click, except IsPass is 2 and no reason is required; the reason box
    /// text, possibly empty, is saved as AuditCause.
    /// </summary>
    protected void btnBatchNo_Click(object sender, EventArgs e)
    {
        int isTg = 0;
        ApplyPlan appPlan = new ApplyPlan();
        foreach (GridViewRow gri in this.gvApplyPlan.Rows)
        {
            CheckBox ck = (CheckBox)gri.FindControl("chkSel");
            if (ck.Checked)
            {
                isTg++;
                appPlan.ApplyID = int.Parse(gvApplyPlan.DataKeys[gri.RowIndex].Value.ToString());
                appPlan.AuditerID = SysAccess.UserId; //审核人
                appPlan.AuditTime = DateTime.Now; //审核时间
                appPlan.IsPass = 2;
                appPlan.LastWriteTime = DateTime.Now; //最后修改时间
                appPlan.AuditCause = txtCause.Text;
                try
                {
                    ApplyPlanBFL.Instance.UpdateApplyPlan(appPlan);

                    Js.InfoArtMsg(this, "批量拒绝成功！", "succeed");

                }

                catch
                {
                    Js.InfoArtMsg(this, "批量拒绝失败！");
                }

            }
        }
        if (isTg == 0)
        {
            Js.InfoArtMsg(this, "请至少选择一项操作！");

        }
        else
        {
            BindData();
        }

    }


    protected void btnArtRefresh_Click(object sender, EventArgs e)
    {
        // Rebinds using the page number held in ViewState.
        if (ViewState["pageIndex"] != null)
        {
            pageIndex = int.Parse(ViewState["pageIndex"].ToString());

            BindData();

        }
    }
}
