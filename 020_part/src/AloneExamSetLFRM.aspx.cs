/*
 * Shows alone exam settings in a paged grid, filtered by an exam name typed in a text box and an
 * exam chosen from a drop-down. From there the user can delete checked rows, open the edit page,
 * or open a score distribution window. ViewState "dex" holds the 1-based page number. Each paging,
 * search or filter event sets it and then calls BindData, which builds the filter, runs the query
 * and rebinds the grid and pager.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Configuration;
using System.Web.Mail;
using LMS.Model;
using LMS.BFL;
using Wuqi.Webdiyer;

public partial class Exam_AloneExamSetLFRM : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Every request, postbacks included, checks the viewing right first; a user without it is
        // redirected to the no-right page.
        if (!CheckRight("AloneExamSetLFRMSEE"))
        {
            Response.Redirect("~/Err_NoRight.aspx");
        }
        // Buffering, immediate expiry and a no-cache header stop the browser from showing a stale
        // list after edits or deletions.
        Response.Buffer = true;
        Response.ExpiresAbsolute = DateTime.Now;
        Response.Expires = 0;
        Response.CacheControl = "no-cache";
        // The delete postback only happens when the client-side CheckSelect returns true.
        this.btnDel.Attributes.Add("onclick", "return CheckSelect();");
        if (!IsPostBack)
        {
            this.ViewState["dex"] = 0;
            // A page query value such as "3" is stored as a string, and BindData parses it.
            if (Request.QueryString["page"] == null)
            {
                this.ViewState["dex"] = 1;
            }
            else
            {
                this.ViewState["dex"] = Request.QueryString["page"];
            }
          
            BindData();
            string where="";
            // An empty filter asks for every alone exam setting, which fills the exam drop-down
            // with ExamID as the value and ExamName as the text.
            DataSet ds = ExemOptionsSettingBFL.Instance.GetAloneExemSetDataSet(where);
            ddlSubject.DataSource = ds;
            ddlSubject.DataValueField = "ExamID";
            ddlSubject.DataTextField = "ExamName";
            ddlSubject.DataBind();
           
        }
    }


    /// <summary>
    /// Turns the score-setting flag from column 10 into a label: 1 gives the uniform-score text,
    /// and any other value gives the per-item text.
    /// </summary>
    private string GetType(int ID)
    {
        if (ID == 1)
        {
            return "统一设置分数";
        }
        else
        {
            return "单独设置分数";
        }
    }
    /// <summary>
    /// Turns the question-mode flag from column 8 into a label: 1 gives the random-questions text,
    /// and any other value gives the fixed-questions text.
    /// </summary>
    private string Type(int ID)
    {
        if (ID == 1)
        {
            return "随机考题";
        }
        else
        {
            return "统一考题";
        }
    }
    /// <summary>
    /// Returns "1" as green enabled text; any other value, null included, gives red disabled text.
    /// </summary>
    public string GetState(string strID)
    {
        if (strID == "1")
        {
            return "<font color='green'>启用</font>";
        }
        else
        {
            return "<font color='red'>停用</font>";
        }
    }
    private void BindData()
    {
        string where = "";

        // Single quotes are doubled so the typed name stays inside the LIKE literal, so O'Neil
        // becomes O''Neil.
        if (this.txtExamName.Text.Trim() != "")
        {
            where = " examname like '%" +  txtExamName.Text.Trim().Replace("'", "''") + "%'";
        }
        // A value of "0" means no exam was chosen. The " and" is added only after a name filter,
        // giving for example " examname like '%math%' and ExamID=5".
        if (this.ddlSubject.SelectedValue != "0")
        {
            where += (where == "" ? "" : " and") + " ExamID=" + int.Parse(this.ddlSubject.SelectedValue);
        }
        DataSet ds = ExemOptionsSettingBFL.Instance.GetExamNameDS(where);
        // The grid's PageIndex starts at zero, so page 3 in "dex" becomes index 2.
        this.gvExamName.PageIndex = int.Parse(this.ViewState["dex"].ToString()) - 1;
        // The query is not paged, so the record count is every matching row.
        this.myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
        this.myAspNetPager.CurrentPageIndex = int.Parse(this.ViewState["dex"].ToString());
        this.ViewState["page"] = this.myAspNetPager.CurrentPageIndex;
        this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        this.gvExamName.DataSource = ds;
        this.gvExamName.DataBind();
    }

    protected void AspNetPager1_PageChanging(object src, PageChangingEventArgs e)
    {
        // The new page is stored before rebinding so that BindData reads it.
        this.ViewState["dex"] = e.NewPageIndex ;
        BindData();
    }


    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // A new search starts again from page 1.
        this.ViewState["dex"] = 1;
        this.BindData();
    }

    protected void btnDel_Click(object sender, EventArgs e)
    {
        try
        {
            foreach (GridViewRow gvr in this.gvExamName.Rows)
            {
                CheckBox chkbSelected = (CheckBox)gvr.FindControl("chkSel");
                // Header and footer rows are skipped. Each checked row is deleted by its data key,
                // and an exception ends the loop while earlier deletions stay.
                if (chkbSelected.Checked && gvr.RowType == DataControlRowType.DataRow)
                {

                    ExemOptionsSettingBFL.Instance.DeleteExamName(int.Parse(this.gvExamName.DataKeys[gvr.RowIndex].Value.ToString()));
                }
            }
            Js.InfoArtMsg(this, "删除成功!");
            BindData();
        }
        catch
        {
            Js.InfoArtMsg(this, "删除失败!");
        }
        // This runs whether the delete succeeded or failed, setting the exam filter back to "0"
        // after the grid has already been rebound.
        this.ddlSubject.SelectedValue = Convert.ToString(0);
    }
    protected void btnAdd_Click(object sender, EventArgs e)
    {
            Response.Redirect("AddAloneExamSet.aspx");
    }
    protected void ddlSubject_SelectedIndexChanged(object sender, EventArgs e)
    {
        this.ViewState["dex"] = 1;
        BindData();
    }
    protected void gvExamName_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string strID = string.Empty;
        string examid = string.Empty;
        try
        {
            Control ctl = e.CommandSource as Control;
            GridViewRow gvr = ctl.NamingContainer as GridViewRow;
            int FRow = gvr.RowIndex;
            // DataKey.Value and Values[0] both read the first key field, so strID and examid hold
            // the same id. Any failure leaves strID empty and shows the no-data message.
            strID = gvExamName.DataKeys[FRow].Value.ToString();
            examid = gvExamName.DataKeys[FRow].Values[0].ToString();

        }
        catch
        {
        }
        if (strID == "" || strID == null)
        {
            Js.InfoArtMsg(this, "列表中没有数据！");
            return;
        }
        if (e.CommandName.ToLower().Equals("edit"))
        {
            Response.Redirect("AddAloneExamSet.aspx?id=" + strID);
        }
        if (e.CommandName.ToLower().Equals("score"))////考试评分
        {
            // Exam type 4 is passed on, and the page opens through a startup script.
            string wopen = "ScoreDistribute.aspx?examid=" + examid+"&examtype=4";
            Js.RegisterStartupScript(this, "showWindow('" + wopen + "');");
        }
    }
    protected void gvExamName_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            //1,为鼠标移动行添加背景色,当鼠标离开时恢复颜色   
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            // The text in cells 10 and 8 must parse as an integer before it is swapped for its
            // label.
            e.Row.Cells[10].Text = GetType(Convert.ToInt32(e.Row.Cells[10].Text.Trim()));
            e.Row.Cells[8].Text = Type(Convert.ToInt32(e.Row.Cells[8].Text.Trim()));
        }
    }
    protected void btnSearch_Click1(object sender, EventArgs e)
    {
        // Unlike btnSearch_Click, this keeps the current page number.
        BindData();
    }
}
