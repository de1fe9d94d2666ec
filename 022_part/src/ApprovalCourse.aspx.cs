/*
 * Lists course applications for review, filtered by audit state and name, and records pass or
 * reject decisions one row at a time or in batches. BindData builds a filter, fetches every
 * matching row and binds them to the grid. The grid's zero-based page sits in ViewState["dex1"],
 * while the pager shows the one-based pageIndex. A single pass is saved at once. A single reject
 * is held in ViewState["applycourse"] while an overlay asks for a cause, and btnEnter_Click saves
 * it later. Every successful save calls BindData again so the grid shows the new states.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using LMS.Model;
using System.Data.SqlClient;
using SCORMLib.Model;
using SCORMLib;
using SMART_Authority.Model;
using SMART.Web.Tool;



public partial class Course_ApprovalCourse : LMS.PageBase
{
    /// <summary>
    /// One-based page number for the pager. A new page object is made on each request, so this is 1
    /// unless the paging or refresh handler sets it before BindData.
    /// </summary>
    int pageIndex = 1;        //页数标记
    /// <summary>
    /// Used only while binding rows, to swap the user id in each row for that user's display name.
    /// </summary>
    AuthorityServiceClient client = new AuthorityServiceClient();

    protected void Page_Load(object sender, EventArgs e)
    {
        //设置刷新隐藏值
        btnArtRefresh.Style["display"] = "none";
        //设置批量通过确认消息
        btnBatch.Attributes.Add("onclick", "return confirm('您确定要批量通过?');");
        // Returning false from these browser confirm dialogs cancels the postback, so the batch
        // handler does not run.
        btnBatchNo.Attributes.Add("onclick", "return confirm('您确定要批量拒绝?');");
         
        //检查权限
         if (!CheckRight("ApprovalCourseSEE"))  Response.Redirect("~/Err_NoRight.aspx");       
     
        //加载数据，使用ViewState
        if (!IsPostBack)
        {
            // Zero-based grid page index, kept across postbacks. Search, state change and paging
            // reset or set it before each BindData.
            this.ViewState["dex1"] = 0; //ViewState做暂时保存状态用
            BindData();
        }
    }
     

    /// <summary>
    ///  加载数据
    /// </summary>
    private void BindData()
    {
        // Every query keeps this base condition, and later steps only append "and" clauses to it.
        string strWhere = "a.Deleted=0"; //解决查询出已删除的记录
        
        string cname = Common.ProcessSqlStr(txtName.Text.Trim());
        // "-1" in the state list means any state, so no AuditID clause is added. For example,
        // state 1 with name "ab" gives a.Deleted=0 and a.AuditID=1 and b.Name like '%ab%'.
        if (ddlState.SelectedValue != "-1")
        {
            if (!string.IsNullOrEmpty(cname))
                strWhere += " and a.AuditID=" + int.Parse(ddlState.SelectedValue) + " and b.Name like '%" + cname + "%'";
            else
                strWhere += " and a.AuditID=" + int.Parse(ddlState.SelectedValue);
        }
        else
        {
            if (!string.IsNullOrEmpty(cname))
                strWhere += " and b.Name like '%" + cname + "%'";
        }
       
        DataSet appapply = ApplyCourseBFL.Instance.GetAppApplyCourse(strWhere);
        // The grid receives every matching row and shows the page stored in dex1 itself. The pager
        // therefore only needs the total count and the current page number.
        gvApplyCourse.PageIndex = int.Parse(this.ViewState["dex1"].ToString());

        //分页控件	
        myAspNetPager.RecordCount = appapply.Tables[0].Rows.Count;
        //显示当前页面摸个数据的选择列表组				
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        //设置读的页码
        myAspNetPager.CurrentPageIndex = pageIndex;
        gvApplyCourse.DataSource = appapply;
        gvApplyCourse.DataBind();
    }

    protected void gvApplyCourse_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string str = string.Empty;
        ApplyCourse appapply = new ApplyCourse();
        // Any failure in this handler, such as a command source with no row container, is
        // swallowed without a message.
        try
        {
            // The clicked button's naming container is its GridViewRow, whose RowIndex picks the
            // record's key from DataKeys.
            Control ctl = e.CommandSource as Control;
            GridViewRow pc = ctl.NamingContainer as GridViewRow;
            int index = pc.RowIndex;
            str = gvApplyCourse.DataKeys[index].Value.ToString();
            // These audit fields are filled before the command is checked, so both pass and reject
            // carry the current user, the current time and whatever is in txtCause.
            appapply.AuditerID = SysAccess.UserId;
            appapply.AuditTime = DateTime.Now;
            appapply.ID = Int32.Parse(str); ;
            
            appapply.LastWriteTime = DateTime.Now;
            appapply.AuditCause  = txtCause.Text;

            // A pass is saved right away with AuditID 1. On failure only a message is shown and
            // the grid is not rebound.
            if (e.CommandName.ToLower().Equals("yes"))
            {
                try
                {
                    appapply.AuditID = 1;
                    
                    LMS.BFL.ApplyCourseBFL.Instance.UpdateApplyCourse(appapply);
                    SMART.Web.Tool.js.MessageBox(this, "审核成功！通过！");
                    BindData();
                }
                catch
                {
                    SMART.Web.Tool.js.MessageBox(this, "审核失败！");
                }
            }
            // A reject is not saved here. AuditID 2 is set and the cause overlay is shown, and
            // btnEnter_Click later saves this object with the typed cause.
            if (e.CommandName.ToLower().Equals("no"))
            {
                appapply.AuditID = 2;
                divNum.Style.Add("display", "block");
                LayerAll.Style.Add("display", "block");
            }
            // Stored after either command, so btnEnter_Click reads the most recent one. ViewState
            // can hold it only if ApplyCourse is serializable.
            this.ViewState["applycourse"] = appapply;
        }
        catch
        { }
        
    }
    protected void gvApplyCourse_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Remembers the row's colour in a page-level script variable c on hover and restores
            // it when the pointer leaves.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#BED4E9'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            //审核通过按钮
            LinkButton lbtnTemp = (LinkButton)e.Row.FindControl("lbtnYes");
            LinkButton lbtnNo = (LinkButton)e.Row.FindControl("lbtnNo");
            //排除审核过的信息
            if (e.Row.Cells[5].Text != "未审核")
            {                
                // Cell 5 holds the audit state text. Confirm prompts are added only when it
                // differs from the unreviewed text.
                lbtnTemp.Attributes.Add("onclick", "return confirm('您确定要审核通过?');");
                lbtnNo.Attributes.Add("onclick", "return confirm('您确定要审核不通过?');");
            }
             
            Label label = (Label)e.Row.FindControl("lblUser");
            // lblUser holds a user id. If the lookup returns null, reading UserCName throws and
            // the catch leaves the id shown.
            if (label.Text != "")
            {
                User u = client.GetUserById(label.Text.Trim());
                try { label.Text = u.UserCName; }
                catch { label.Text = label.Text; }
              
            }

            // Hides the button for the state the row already has, so a passed row can only be
            // rejected and a rejected row only passed.
            if (e.Row.Cells[5].Text == "通过")
            {
                //审核完后，阻止点击
                lbtnTemp.Visible = false;
            }
            else if(e.Row.Cells[5].Text == "未通过")
                lbtnNo.Visible = false;

            // The text in cell 3 is shortened through Common.CutString when it is 20 characters or
            // longer.
            if (e.Row.Cells[3].Text.Length >= 20)
            {
                e.Row.Cells[3].Text = Common.CutString(e.Row.Cells[3].Text, 20);
            }
        }
    }
    /// <summary>
    /// 点击查询
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // A new filter may yield fewer pages, so the grid goes back to its first page.
        this.ViewState["dex1"] = 0;
        BindData();
    }


    /// <summary>
    ///  翻页
    /// </summary>
    /// <param name="src"></param>
    /// <param name="e"></param>
    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        // Pager pages are one-based and grid pages zero-based. Moving to pager page 3 stores 2 in
        // dex1 and 3 in pageIndex.
        this.ViewState["dex1"] = e.NewPageIndex - 1;
        pageIndex = e.NewPageIndex;        
        BindData();       

    }
    protected void btnEnter_Click(object sender, EventArgs e)
    {
        try
        {
            divNum.Style.Add("display", "none");
            LayerAll.Style.Add("display", "none");
            // Reads the object saved by the last row command. If none is there, the cast gives
            // null, setting AuditCause throws, and the failure message is shown.
            ApplyCourse appapply = (ApplyCourse)this.ViewState["applycourse"];
            appapply.AuditCause = txtCause.Text;
            LMS.BFL.ApplyCourseBFL.Instance.UpdateApplyCourse(appapply);
            Js.InfoArtMsg(this, "审核成功！", "succeed");
            BindData();
            // Cleared only after a successful save, so a failed save keeps the typed cause.
            txtCause.Text = "";
        }
        catch
        {
            Js.InfoArtMsg(this, "审核失败！"); 
        }
       
    }
    protected void ddlState_SelectedIndexChanged(object sender, EventArgs e)
    {
        this.ViewState["dex1"] = 0;
        BindData();
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        // Closes the overlay without saving. The pending object stays in ViewState until the next
        // row command replaces it.
        divNum.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");
    }
    /// <summary>
    /// 批量通过
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnBatch_Click(object sender, EventArgs e)
    {
        int checkedcount = 0;
        // One object is reused for every checked row. Each field is reassigned before its update,
        // so no value carries over from the previous row.
        ApplyCourse appapply = new ApplyCourse();
        foreach (GridViewRow di in gvApplyCourse.Rows)
        {
            CheckBox CheAll = (CheckBox)di.FindControl("chkSel");
            if (CheAll.Checked)
            {
                checkedcount++;
                appapply.ID = int.Parse(gvApplyCourse.DataKeys[di.RowIndex].Value.ToString());
                appapply.LastWriteTime = DateTime.Now;
                appapply.AuditID = 1;
                appapply.AuditerID = SysAccess.UserId;
                appapply.AuditTime = DateTime.Now;
                appapply.AuditCause = "";
                // Each row has its own try, so one failed update does not stop the remaining rows.
                try
                {
                    
                    LMS.BFL.ApplyCourseBFL.Instance.UpdateApplyCourse(appapply);   //批量处理审核操作
                    Js.InfoArtMsg(this, "批量通过成功！", "succeed");
                }
                catch
                {
                    Js.InfoArtMsg(this, "批量通过失败！");
                }
            }
        }
        // With no row checked, only the prompt is shown and the grid is not rebound.
        if (checkedcount == 0)
        {
            Js.InfoArtMsg(this, "请至少选择一项操作！");
            return;
        }
        Js.InfoArtMsg(this, "审核成功，全部通过！");
        BindData();
    }
    /// <summary>
    /// 批量拒绝
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnBatchNo_Click(object sender, EventArgs e)
    {
        // Works like btnBatch_Click, but every checked row gets AuditID 2.
        int checkedcount = 0;
        ApplyCourse appapply = new ApplyCourse();
        foreach (GridViewRow di in gvApplyCourse.Rows)
        {
            CheckBox CheAll = (CheckBox)di.FindControl("chkSel");
            if (CheAll.Checked)
            {
                checkedcount++;
                appapply.ID = int.Parse(gvApplyCourse.DataKeys[di.RowIndex].Value.ToString());
                appapply.LastWriteTime = DateTime.Now;
                appapply.AuditID = 2;
                appapply.AuditerID = SysAccess.UserId;
                appapply.AuditTime = DateTime.Now;
                appapply.AuditCause = "";
                try
                {
                    LMS.BFL.ApplyCourseBFL.Instance.UpdateApplyCourse(appapply);   //批量处理审核操作
                    Js.InfoArtMsg(this, "批量拒绝成功！");
                }
                catch
                {
                    Js.InfoArtMsg(this, "批量拒绝失败！");
                }
            }
        }
        if (checkedcount == 0)
        {
            Js.InfoArtMsg(this, "请至少选择一项操作！");
            return;
        }
        Js.InfoArtMsg(this, "审核成功，全部拒绝！");
        BindData();
    }
    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnArtRefresh_Click(object sender, EventArgs e)
    {
        // Page_Load hides this button, and it rebinds at the current page. A dex1 of 2 becomes
        // pageIndex 3, so the pager and grid agree.
        if (this.ViewState["dex1"] != null)
        {
            pageIndex = int.Parse(this.ViewState["dex1"].ToString()) + 1;
            BindData();
        }
    }
    
}
