/*
 * Lists the current user's achievements for one plan in a paged grid. On first load the plan
 * drop-down is filled from the non-deleted plans, and BindData queries with the user, position and
 * selected plan. The search button and the pager rebind from ViewState["dex1"], the zero-based
 * grid page. pagaIndex, the one-based pager page, goes back to 1 on each request unless
 * PageChanging sets it. RowDataBound rewrites the score cell and the pass cell into display text
 * with colours.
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
using System.Web.Configuration;
using System.Web.Mail;
using LMS.Model;
using LMS.BFL;
using Wuqi.Webdiyer;

public partial class Exam_UserPlanCourseExam : LMS.PageBase
{
    private int pagaIndex = 1; 
     protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {
            this.ViewState["dex1"] = 0;
           DataSet   ds = HomeWorkSetBFL.Instance.GetPlanDS(" deleted=0");
           this.ddlAble.DataSource = ds;
           ddlAble.DataValueField = "PlanID";
           ddlAble.DataTextField = "PlanName";
           ddlAble.DataBind();
           this.BindData();
        }
    }

    private void BindData()
    {
        // The selected PlanID is parsed as an int, so the drop-down must hold at least one plan
        // when this runs.
        DataSet ds = AchievementBFL.Instance.GetAchievementOfUser(SysAccess.UserId,SysAccess.Position,int.Parse(ddlAble.SelectedValue));
        gvAchievement.PageIndex = int.Parse(this.ViewState["dex1"].ToString());

        this.myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
        this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        this.myAspNetPager.CurrentPageIndex = pagaIndex;
        this.gvAchievement.DataSource = ds;
        this.gvAchievement.DataBind();
    }
    protected void AspNetPager1_PageChanging(object src, PageChangingEventArgs e)
    {
        // The pager's page 3, for example, becomes grid page 2.
        this.ViewState["dex1"] = e.NewPageIndex - 1;
        pagaIndex = e.NewPageIndex;
        this.BindData();
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Search returns the grid to its first page; pagaIndex is already 1 on this request.
        this.ViewState["dex1"] = 0;
        this.BindData();
    }
    protected void gvAchievement_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            //1,为鼠标移动行添加背景色,当鼠标离开时恢复颜色   
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            // Cell 2 holds the score: empty means not taken, and -1 is shown as 0.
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
                // Scores of 60 and above turn green; for example, 75 is green and 59 keeps the
                // default colour.
                if (int.Parse(e.Row.Cells[2].Text.Trim()) >= 60)
                {
                    e.Row.Cells[2].ForeColor = System.Drawing.Color.Green;
                    e.Row.Cells[2].Font.Bold = false;
                }
            }
            if (e.Row.Cells[3].Text.Trim() == "&nbsp;")
            {
                e.Row.Cells[3].Text = "未考试";
            }
            else
            {
                // In cell 3, "1" shows as passed in green and "2" as not passed in maroon; any
                // other value is left as it is.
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
    }
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        // Redirects to UserMarkInToLFRM.aspx.
        Response.Redirect("UserMarkInToLFRM.aspx");
    }
}
