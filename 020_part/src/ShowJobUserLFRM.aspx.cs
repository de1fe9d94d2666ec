/*
 * Lists candidates who sat an interview exam, after checking the viewing right, filtered by name,
 * interview and start time, ten rows per page. BindDate fetches whatever page the pageIndex field
 * holds, and the first load, the pager event and the search button all call it. Before the marking
 * page opens, the search criteria and current page are saved in session as one comma-joined
 * string. The next first load restores them once, so the user comes back to the same filtered
 * page. Each row shows its pass status, and its link command either opens marking or shows a
 * refusal.
 */
using System;
using System.Data;
using System.Web;
using System.Data.SqlClient;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using LMS.Model;
using System.Data.OleDb;
using LMS.BSL;
using SMART.Web.Tool;
public class Exam_ShowJobUserLFRM : LMS.PageBase
{
    protected HtmlHead Head1;
    protected TextBox txtName;
    protected DropDownList ddlJob;
    protected HtmlInputText txtStartTime;
    protected Button btnSearch;
    protected GridView gvShowWrongQuestion;
    protected Wuqi.Webdiyer.AspNetPager myAspNetPager;
    protected HtmlForm form1;

    /// <summary>
    /// The field starts at 1 on every request and is not persisted. A search click therefore always
    /// fetches page 1, and only the session restore or the pager event sets another page.
    /// </summary>
    private int pageIndex = 1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.CheckRight("JobMarkMessageSEE"))
        {
            // Response.Redirect ends the request here, so nothing below runs for a user without
            // the right.
            Response.Redirect("~/Err_NoRight.aspx");
        }
        if (!IsPostBack)
        {
            DataSet ds = LMS.BFL.JobInterviewSetBFL.Instance.GetJobInterviewSetDS("State=1");
            ddlJob.DataSource = ds;
            ddlJob.DataValueField = "JobID";
            ddlJob.DataTextField = "JobName";
            ddlJob.DataBind();
            gvShowWrongQuestion.DataSource = null;
            gvShowWrongQuestion.DataBind();
            if (this.Session["ShowJobUserLFRM"] != null)
            {
                // The saved string has the form name,jobId,startTime,page. For example "Li,3,,2"
                // restores name Li, job 3, an empty start time and page 2.
                string[] sessionvalue = this.Session["ShowJobUserLFRM"].ToString().Split(',');
                txtName.Text = sessionvalue[0].ToString();
                ddlJob.SelectedValue = sessionvalue[1].ToString();
                txtStartTime.Value = sessionvalue[2].ToString();
                pageIndex = int.Parse(sessionvalue[3].ToString());
                this.BindDate();
                // The saved state is cleared after use, so a later visit starts with default
                // filters.
                this.Session["ShowJobUserLFRM"] = null;
            }
            else
            {
                BindDate();
            }
        }
    }

    private void BindDate()
    {
        int PageCount, RecordCount;
        const int PageSize = 10;
        // Tables[1] of the result holds the rows; RecordCount and PageCount come back through the
        // out parameters.
        DataSet dsReturn = LMS.BFL.JobInterviewSetBFL.Instance.SelectUserList(txtName.Text, int.Parse(ddlJob.SelectedValue), txtStartTime.Value, PageSize, pageIndex, out RecordCount, out PageCount);
        // The pager is given the total count, size and current index so it can draw its page links
        // and the record total.
        this.myAspNetPager.RecordCount = RecordCount;
        this.myAspNetPager.PageSize = PageSize;
        this.myAspNetPager.CurrentPageIndex = pageIndex;
        this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + this.myAspNetPager.RecordCount + "</font> 条记录";
        this.gvShowWrongQuestion.DataSource = dsReturn.Tables[1];
        this.gvShowWrongQuestion.DataBind();
    }

    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        pageIndex = e.NewPageIndex;
        this.BindDate();
    }

    protected void gvShowWrongQuestion_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            LinkButton lbtn = (LinkButton)e.Row.FindControl("lbtnLock");
            // Cell 4 holds the status code. "2" is shown as not passed. Any other value is shown
            // as passed, and its link's command becomes "pass", so clicking it shows a message
            // instead of opening marking.
            if (e.Row.Cells[4].Text == "2")
            {
                e.Row.Cells[4].Text = "未通过";
            }
            else
            {
                e.Row.Cells[4].Text = "通过";
                lbtn.CommandName = "pass";
            }
        }
    }

    protected void gvShowWrongQuestion_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string UserID = string.Empty;
        string JobID = string.Empty;
        string ExamTime = string.Empty;
        try
        {
            Control control = e.CommandSource as Control;
            // The clicked link's naming container is its row, and that row's index selects the
            // DataKeys entry holding UserID, JobID and ExamTime in that order.
            GridViewRow rowItem = control.NamingContainer as GridViewRow;
            //取得游标位置
            int intIndex = rowItem.RowIndex;
            UserID = gvShowWrongQuestion.DataKeys[intIndex].Values[0].ToString();
            JobID = gvShowWrongQuestion.DataKeys[intIndex].Values[1].ToString();
            ExamTime = gvShowWrongQuestion.DataKeys[intIndex].Values[2].ToString();
        }
        catch
        { }
        if (e.CommandName.ToLower().Equals("add"))
        {
            // Uses the same comma order that Page_Load splits, with the pager's current page so
            // the return lands on it.
            string str = txtName.Text.Trim() + "," + ddlJob.SelectedValue + "," + txtStartTime.Value + "," + this.myAspNetPager.CurrentPageIndex;
            this.Session["ShowJobUserLFRM"] = str;
            // The exam time is reduced to a yyyy-MM-dd date before going into the query string.
            DateTime dt = DateTime.Parse(ExamTime);
            ExamTime = dt.ToString("yyyy-MM-dd");
            Response.Redirect("JobMarkMessageLFRM.aspx?UserID=" + UserID + "&&JobID=" + JobID + "&&ExamTime=" + ExamTime + "");
        }
        if (e.CommandName.ToLower().Equals("pass"))
        {
            js.MessageBox(this, "已通过，不能再次阅卷！");
        }
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // The value "0" counts as no interview chosen, so no search runs.
        if (ddlJob.SelectedValue == "0")
        {
            js.MessageBox(this, "请选择面试！");
            return;
        }
        BindDate();
    }
}
