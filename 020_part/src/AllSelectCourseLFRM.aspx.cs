/*
 * Shows administrators a paged grid of course exam results, filtered by course, pass state, course
 * name and exam dates. The first load sets a breadcrumb from the id query value, fills the course
 * dropdown and binds the grid. Search and pager events rebind through BindData, which reads the
 * pageIndex field. RowDataBound turns ids, scores and codes into display text, and RowCommand
 * opens a detail window for the clicked row.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using LMS.BFL;
using System.Security;
using SMART_Authority.Model;
using SMART.Web.Data;

public partial class Exam_AllSelectCourseLFRM: LMS.PageBase
{
	/// <summary>
	/// Authority service queried once per data row to turn a user id into a name.
	/// </summary>
	AuthorityServiceClient client = new AuthorityServiceClient();
    /// <summary>
    /// Set back to 1 on every request because the page object is rebuilt, and only the pager
    /// handler changes it before BindData, so each new search starts at page 1.
    /// </summary>
    private int pageIndex = 1;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {

            // Ids other than 1, 2 or 3, or no id at all, leave the label with its existing text.
            if(Request.QueryString["id"] != null)
            {
                if(Request.QueryString["id"] =="1")
                {
                    lblnum.Text ="资源管理 > 资源范围 > 公共课程";
                }
                else if(Request.QueryString["id"] =="2")
                {
                    lblnum.Text ="报表管理 > 明细报表 > 课程成绩报表";
                }
                else if(Request.QueryString["id"] =="3")
                {
                    lblnum.Text ="考试管理 > 成绩管理 > 课程考试成绩 ";
                }
            }
            // Filled only on the first load, so the selection posted back is kept for later
            // searches.
            DataSet ds = ExamQuestionBFL.Instance.GetCourseID("");
            ddlCourse.DataSource = ds;
            ddlCourse.DataValueField = "CourseID";
            ddlCourse.DataTextField = "Name";
            ddlCourse.DataBind();
            BindData();
        }
    }
    private void BindData()
    {
        int TotalCount;
        int Pages;
        int PageSize = 10;
        // Fetches one page of ten rows. The grid binds the second table of the result, so the
        // result needs at least two tables.
        DataSet ds = AchievementBFL.Instance.AdminGetCourseAndCourseID(ddlCourse.SelectedValue, ddlPass.SelectedValue,  ProcessSqlStr(txtCourseName.Text.ToString().Trim()).Trim(), txtExamTimeStart.Value, txtExamTimeEnd.Value, PageSize, pageIndex, out TotalCount, out Pages);
        myAspNetPager.RecordCount = TotalCount;
        myAspNetPager.PageSize = PageSize;
        myAspNetPager.CurrentPageIndex = pageIndex;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        gvAchievement.DataSource = ds.Tables[1];
        gvAchievement.DataBind();
    }
    protected void AspNetPager1_PageChanging(Object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        pageIndex = e.NewPageIndex;
        BindData();
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Dates are compared only when both boxes are filled, and DateTime.Parse throws on text it
        // cannot read as a date.
        if (txtExamTimeStart.Value != ""  && txtExamTimeEnd.Value != "")
        {
            if (DateTime.Parse(txtExamTimeStart.Value) > DateTime.Parse(txtExamTimeEnd.Value))
            {
                Js.InfoArtMsg(this, "开始时间不能大于结束时间！");
                return;
            }
            else
            {
                BindData();
            }
        }
        else
        {
            BindData();
        }
    }
    protected void gvAchievement_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            // Cell 0 arrives as a user id and is replaced by UserCName from the service; if
            // reading that property throws, the id text stays.
            if (e.Row.Cells[0].Text!="")
            {
                User _us = client.GetUserById(e.Row.Cells[0].Text.Trim());
                try
                {
                    e.Row.Cells[0].Text = _us.UserCName;
                }
                catch
                {
                    e.Row.Cells[0].Text = e.Row.Cells[0].Text;
                }
            }
           
           
            // An empty score renders as &nbsp; and becomes 未考试 (not taken), and -1 is shown as 0;
            // other scores are parsed as integers and 60 or more turns green, so 75 is green and
            // -1 is not.
            if (e.Row.Cells[2].Text.Trim() == "&nbsp;")
            {
                e.Row.Cells[2].Text = "未考试";
            }
            else if (e.Row.Cells[2].Text.Trim() == "-1")
            {
                e.Row.Cells[2].Text = "0";
            }
            if (e.Row.Cells[2].Text != "未考试")
            {
                if (int.Parse(e.Row.Cells[2].Text.Trim()) >= 60)
                {
                    e.Row.Cells[2].ForeColor = System.Drawing.Color.Green;
                    e.Row.Cells[2].Font.Bold = false;
                }
            }
            // Cell 3 holds the result code: empty becomes 未考试 and ends the handler, 1 becomes 已通过
            // (passed) in green, 2 becomes 未通过 (failed) in maroon, and other codes stay as they
            // are.
            if (e.Row.Cells[3].Text.Trim() == "&nbsp;")
            {
                e.Row.Cells[3].Text = "未考试";
                return;
            }
            switch (e.Row.Cells[3].Text.Trim())
            {
                case "1":
                    e.Row.Cells[3].Text = "已通过";
                    e.Row.Cells[3].ForeColor = System.Drawing.Color.Green;
                    break;
                case "2":
                    e.Row.Cells[3].Text = "未通过";
                    e.Row.Cells[3].ForeColor = System.Drawing.Color.Maroon;
                    break;
                default:
                    break;
            }
        }
    }
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("MarkInToLFRM.aspx");
    }
    /// <summary>
    /// The row comes from the command control's NamingContainer. For the command check, in any
    /// letter case, the two label ids build a LockOldExamLFRM.aspx URL with examtype 4, which is
    /// passed inside a showWindow call to Js.RegisterStartupScript.
    /// </summary>
    protected void gvAchievement_RowCommand(Object sender, GridViewCommandEventArgs e)
    {
        int index = -5;
        //触发命令源
        Control myControl = e.CommandSource as Control;
        //包含触发源的行
        GridViewRow row = myControl.NamingContainer as GridViewRow;
        index = row.RowIndex;
        if (e.CommandName.ToLower() == "check")
        {
            string userid = ((Label)(row.FindControl("lblUserId"))).Text;
            string examid =((Label)(row.FindControl("lblExamId"))).Text;
            string url = "LockOldExamLFRM.aspx?userid=" + userid + "&examid=" + examid + "&examtype=4";
            Js.RegisterStartupScript(this, "showWindow('" + url + "');");
        }
    }
}
