/*
 * Shows a user's courses with exam scores and pass status, listing either optional courses or the
 * required courses of a post depending on two radio buttons. BindData queries by the UserId query
 * value, plus postID for required courses. It sets both the grid page and the AspNetPager from
 * shared paging state. ViewState "dex1" keeps the zero-based grid page across postbacks, while
 * pagaIndex is one-based and resets to 1 on each request. The row event turns raw score and status
 * codes into display text.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LMS.BFL;
using LMS.Model;
using SMART.Web.Tool;
using Wuqi.Webdiyer;
using System.Data.SqlClient;
using Label = System.Web.UI.WebControls.Label;
public partial class Repoort_PersonalCourseExam : LMS.PageBase
{
    /// <summary>
    /// One-based pager page; only the page-changing handler sets it before rebinding.
    /// </summary>
    private int pagaIndex = 1;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Set on first load because BindData parses it and needs it to be present.
            this.ViewState["dex1"] = 0;
            BindData();
        }
    }

    private void BindData()
    {  //我的课程

        // Each radio button is tested on its own, and a checked one binds its own dataset.
        if (this.rbtnNotMust.Checked)  //查询非必须课程
        {
            DataSet ds = AchievementBFL.Instance.GetCourseAndCourseID(Request.QueryString["UserId"].ToString(), 0, "");

            // The grid's PageIndex comes from ViewState, so the grid and the external pager show
            // the same page.
            gvAchievement.PageIndex = int.Parse(this.ViewState["dex1"].ToString());
            this.myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
            this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
            this.myAspNetPager.CurrentPageIndex = this.pagaIndex;
            gvAchievement.DataSource = ds;
            gvAchievement.DataBind();

        }
        if (this.rbtnMust.Checked)   //查询必须的课程
        {
            // Required courses are tied to a post, so this query needs postID as well as UserId.
            string posId = Request.QueryString["postID"].ToString();
            DataSet dsResult = ApplyCourseBFL.Instance.GetCourseAndExam(Request.QueryString["UserId"].ToString(), posId);

            gvAchievement.PageIndex = int.Parse(this.ViewState["dex1"].ToString());
            this.myAspNetPager.RecordCount = dsResult.Tables[0].Rows.Count;
            this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
            this.myAspNetPager.CurrentPageIndex = this.pagaIndex;
            gvAchievement.DataSource = dsResult;
            gvAchievement.DataBind();

        }
    }

    protected void rbtnMust_CheckedChanged(object sender, EventArgs e)
    {
        // Changing the course type starts again at the first page, because the new list may be
        // shorter.
        this.ViewState["dex1"] = 0;
        this.BindData();
    }

    protected void AspNetPager1_PageChanging(Object src, PageChangingEventArgs e)
    {
        // The pager counts from 1 and the grid from 0, so page 3 stores 2 in dex1.
        this.ViewState["dex1"] = e.NewPageIndex - 1;
        pagaIndex = e.NewPageIndex;
        this.BindData();
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        this.ViewState["dex1"] = 0;
        this.BindData();
    }

    protected void gvAchievement_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            #region 考试结果
            // An empty bound value renders as "&nbsp;" and means no exam record; a stored -1 is
            // shown as a score of 0.
            if (e.Row.Cells[1].Text.Trim() == "&nbsp;")
            {
                e.Row.Cells[1].Text = "未考试";
            }
            else
                if (e.Row.Cells[1].Text.Trim() == "-1")
                {
                    e.Row.Cells[1].Text = "0";
                }
            #endregion

            #region 成绩
            // Scores of 60 or more turn green; the "未考试" check comes first because int.Parse
            // cannot read that text.
            if (e.Row.Cells[1].Text != "未考试" && int.Parse(e.Row.Cells[1].Text.Trim()) >= 60)
            {
                e.Row.Cells[1].ForeColor = System.Drawing.Color.Green;
                e.Row.Cells[1].Font.Bold = false;
            }
            #endregion
            #region 考试状态
            if (e.Row.Cells[2].Text.Trim() == "&nbsp;")
            {
                e.Row.Cells[2].Text = "未考试";
            }
            // Status code 1 is shown as passed in green and 2 as failed in maroon; other values
            // stay as they are.
            switch (e.Row.Cells[2].Text.Trim())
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
            #endregion
        }
    }

    protected void btnReturn_Click(object sender, EventArgs e)
    {
        // Returns to the UserMarkInToLFRM.aspx list page.
        Response.Redirect("UserMarkInToLFRM.aspx");
    }
}
