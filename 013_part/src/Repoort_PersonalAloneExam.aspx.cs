/*
 * Shows a user's single-exam scores in a paged grid and rewrites score and pass-state cells into
 * readable text and colors. The zero-based grid page is kept in ViewState under dex1 across
 * postbacks, while pagaIndex sets the pager's one-based current page. The page-change handler
 * updates both before rebinding, and the search button resets dex1 to 0.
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
using Wuqi.Webdiyer;

/// <summary>
/// 个人综合报表，单项考试成绩
/// </summary>

public partial class Repoort_PersonalAloneExam : LMS.PageBase {
    
    /// <summary>
    /// Starts at 1 on every request, so the pager moves off page 1 only when a page change happens
    /// in the same request.
    /// </summary>
    private int pagaIndex=1;
    protected void Page_Load(object sender, EventArgs e) {
        if (!IsPostBack)
        {
            ViewState["dex1"] = 0;
            BindData();
        }

    }
    private void BindData()
    {
        // UserId must be in the query string; the other two arguments are passed as fixed values.
        DataSet ds = AchievementBFL.Instance.SelectUserAloneExamMark(Request.QueryString["UserId"].ToString(),"","0");
        this.gvAchievement.PageIndex = int.Parse(ViewState["dex1"].ToString());
        this.myAspNetPager.RecordCount = ds.Tables[0].Rows.Count ;// 设置数据源总长度。
        this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        myAspNetPager.CurrentPageIndex = pagaIndex;
        this.gvAchievement.DataSource = ds;
        this.gvAchievement.DataBind();
    }
    protected void AspNetPager1_PageChanging(Object src, PageChangingEventArgs  e)
    {
        ViewState["dex1"] = e.NewPageIndex - 1;
        pagaIndex = e.NewPageIndex;
        BindData();
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        ViewState["dex1"] = 0;
        BindData();
    }
    protected void gvAchievement_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            // An empty score renders as &nbsp; and becomes 未考试, a score of -1 is shown as 0, and
            // scores of 60 or more turn green.
            if (e.Row.Cells[1].Text.Trim() == "&nbsp;")
            {
                e.Row.Cells[1].Text ="未考试";
            }
            else if (e.Row.Cells[1].Text.Trim() == "-1")
            {
                e.Row.Cells[1].Text = "0";
            }
            if (e.Row.Cells[1].Text != "未考试" && int.Parse(e.Row.Cells[1].Text.Trim()) >= 60)
            {
                e.Row.Cells[1].ForeColor = System.Drawing.Color.Green;
                e.Row.Cells[1].Font.Bold = false;
            }
            if (e.Row.Cells[2].Text.Trim() == "&nbsp;")
            {
                e.Row.Cells[2].Text = "未考试";
            }
            else
            {
                // State 1 becomes 已通过 in green, 2 becomes 未通过 in maroon, and any other value is
                // shown as stored.
                switch ( e.Row.Cells[2].Text.Trim())
                {
                    case "1":
                        e.Row.Cells[2].Text = "已通过";
                        e.Row.Cells[2].ForeColor = System.Drawing.Color.Green;
                        break;
                    case "2":
                        e.Row.Cells[2].Text = "未通过";
                        e.Row.Cells[2].ForeColor = System.Drawing.Color.Maroon;
                        break;
                    default:
                        break;
                }
            }
        }
    }
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("UserMarkInToLFRM.aspx");
    }
}
