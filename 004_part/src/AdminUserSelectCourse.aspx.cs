/*
 * Lists the current user's courses with score and pass status, in one of two modes picked by radio
 * buttons. With rbtnNotMust checked, the list comes from GetCourseAndCourseID, filtered by the
 * ddlCourseName value and the typed course name. With rbtnMust checked, it comes from
 * GetCourseAndExam by user and position, and the filters are not used. Paging and row formatting
 * are the same in both modes, with ViewState["dex1"] as the zero-based grid page and pagaIndex as
 * the one-based pager page.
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
using System.Drawing;
public partial class Exam_UserSelectCourse : LMS.PageBase
{
    /// <summary>
    /// This resets to 1 on every request, and only AspNetPager1_PageChanging sets it before a bind.
    /// </summary>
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
        // When neither radio button is checked, nothing is bound and the grid keeps its previous
        // rows.
        if (rbtnNotMust.Checked == true)
        {
            // ddlCourseName's value must be numeric here, and the typed name goes through
            // ProcessSqlStr and a trim before the query.
            DataSet ds = AchievementBFL.Instance.GetCourseAndCourseID(SysAccess.UserId, int.Parse(ddlCourseName.SelectedValue), ProcessSqlStr(txtCourseName.Text.ToString().Trim()).Trim());
            gvAchievement.PageIndex = int.Parse(this.ViewState["dex1"].ToString());
            myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
            myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
            myAspNetPager.CurrentPageIndex = pagaIndex;
            gvAchievement.DataSource = ds;
            gvAchievement.DataBind();
        }
        if (rbtnMust.Checked == true)
        {
            DataSet ds = ApplyCourseBFL.Instance.GetCourseAndExam(SysAccess.UserId, SysAccess.Position);
            gvAchievement.PageIndex = int.Parse(this.ViewState["dex1"].ToString());
            myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
            myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
            myAspNetPager.CurrentPageIndex = pagaIndex;
            gvAchievement.DataSource = ds;
            gvAchievement.DataBind();
        }
    }
    protected void rbtnMust_CheckedChanged(object sender, EventArgs e)
    {
        // This rebinds with the current ViewState["dex1"], so the new mode opens on whatever grid
        // page was last stored.
        BindData();
    }
    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        // Pager page 5 stores 4 as the grid page and 5 as the pager page.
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
      
            // An empty score cell ("&nbsp;") shows as not examined, and "-1" shows as 0.
            if (e.Row.Cells[1].Text.Trim() == "&nbsp;")
            {
                e.Row.Cells[1].Text = "未考试";
            }
            else if (e.Row.Cells[1].Text.Trim() == "-1")
            {
                e.Row.Cells[1].Text = "0";
            }
            // Only numeric scores reach this check, and a score of 60 or more shows green.
            if (e.Row.Cells[1].Text != "未考试")
            {
                if (int.Parse(e.Row.Cells[1].Text.Trim()) >= 60)
                {
                    e.Row.Cells[1].ForeColor = Color.Green;
                    e.Row.Cells[1].Font.Bold = false;
                }
            }
            // An empty status ends the handler. "1" and "2" become labels with colors, and other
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
