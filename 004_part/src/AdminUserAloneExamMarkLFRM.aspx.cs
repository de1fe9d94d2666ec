/*
 * Lists the current user's single-exam results, filtered by a typed course name and the
 * ddlCourseName choice, and turns the score and pass-status cells into labels and colors. BindData
 * runs on the first request, on Search with the page reset, and on each pager change.
 * ViewState["dex1"] keeps the zero-based grid page between postbacks, while pagaIndex holds the
 * one-based pager page for one request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using LMS.BFL;
using System.Data.SqlClient;
public partial class Exam_UserAloneExamMarkLFRM  : LMS.PageBase
{
    private int pagaIndex = 1;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.ViewState["dex1"] = 0;
            BindData();
        }
    }

    private void BindData()
    {
        string txtCourseNames = "";
        // The typed text goes through ProcessSqlStr and a trim. When that leaves nothing, an empty
        // string is passed, so the filter is sent as "" rather than as whitespace.
        if (ProcessSqlStr(txtCourseName.Text.ToString().Trim()).Trim() != "")
        {
            txtCourseNames = ProcessSqlStr(txtCourseName.Text.ToString().Trim()).Trim();
        }
        DataSet ds = AchievementBFL.Instance.SelectUserAloneExamMark(SysAccess.UserId, txtCourseNames, ddlCourseName.SelectedValue);
        // The page index is set before binding, so the grid pages through the whole result counted
        // in RecordCount.
        gvAchievement.PageIndex = int.Parse(this.ViewState["dex1"].ToString());
        myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        myAspNetPager.CurrentPageIndex = pagaIndex;
        gvAchievement.DataSource = ds;
        gvAchievement.DataBind();
    }

    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        // Pager page 2 gives grid page 1 and pager page 2.
        this.ViewState["dex1"] = e.NewPageIndex - 1;
        pagaIndex = e.NewPageIndex;
        BindData();
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        this.ViewState["dex1"] = 0;
        BindData();
    }
    protected void gvAchievement_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            // An empty score cell renders as "&nbsp;" and shows as not examined; a score of "-1"
            // shows as 0.
            if (e.Row.Cells[1].Text.Trim() == "&nbsp;")
            {
                e.Row.Cells[1].Text = "未考试";
            }
            else if (e.Row.Cells[1].Text.Trim() == "-1")
            {
                e.Row.Cells[1].Text = "0";
            }
            // Only numeric scores reach this check. A score of 60 or more turns green, so "-1",
            // shown as "0", stays uncolored.
            if (e.Row.Cells[1].Text != "未考试")
            {
                if (int.Parse(e.Row.Cells[1].Text.Trim()) >= 60)
                {
                    e.Row.Cells[1].ForeColor = Color.Green;
                    e.Row.Cells[1].Font.Bold = false;
                }
            }

            // An empty status ends the handler here. "1" and "2" get labels and colors, and other
            // values stay as bound.
            if (e.Row.Cells[2].Text.Trim() == "&nbsp;")
            {
                e.Row.Cells[2].Text = "未考试";
                return;
            }
            switch (e.Row.Cells[2].Text.Trim())
            {
                case "1":
                    e.Row.Cells[2].Text = "已通过";
                    e.Row.Cells[2].ForeColor = Color.Green;
                    break;
                case "2":
                    e.Row.Cells[2].Text = "未通过";
                    e.Row.Cells[2].ForeColor = Color.Maroon;
                    break;
            }

        }
    }
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("UserMarkInToLFRM.aspx");
    }

}
