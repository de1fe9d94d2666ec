/*
 * Lists the user's standalone exams from SelectExamMessage in the same paged grid as the ability
 * exam page. The grid row's button command is set per row from the pass status, the exam's time
 * window and the flag in column 6. RowCommand shows the matching message for that command, or for
 * "add" redirects to the online exam page with only the exam id.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LMS.Model;
using LMS.BFL;
using Wuqi.Webdiyer;

public partial class Exam_JoinAloneExamLFRM : LMS.PageBase
{
    int pagaIndex = 1;

    private void BindData()
    {
        // Column 6 is made visible during binding so RowDataBound can read its text, then hidden
        // again at the end so it is not displayed.
        gvAchievement.Columns[6].Visible = true;
        System.Data.DataSet ds = AchievementBFL.Instance.SelectExamMessage(this.SysAccess.UserId);
        gvAchievement.PageIndex = Int32.Parse(ViewState["dex1"].ToString());
        this.myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
        this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + this.myAspNetPager.RecordCount + "</font> 条记录";
        this.myAspNetPager.CurrentPageIndex = this.pagaIndex;
        gvAchievement.DataSource = ds;
        gvAchievement.DataBind();
        gvAchievement.Columns[6].Visible = false;
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            ViewState["dex1"] = 0;
            BindData();
        }
    }

    protected void AspNetPager1_PageChanging(object src, PageChangingEventArgs e)
    {
        ViewState["dex1"] = e.NewPageIndex - 1;
        this.pagaIndex = e.NewPageIndex;
        BindData();
    }

    protected void gvAchievement_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string examid = string.Empty;
        try
        {
            Control control = e.CommandSource as Control;
            GridViewRow row = control.NamingContainer as GridViewRow;
            int rowindex = row.RowIndex;
            // The exam id is the first data key of the row.
            examid = gvAchievement.DataKeys[rowindex].Value.ToString();
        }
        catch { }
        // Only one command reaches here, namely whichever RowDataBound set last for the row.
        if (e.CommandName.ToLower().Equals("add"))
        {
            Response.Redirect("../Exam/OnLineExamAlone.aspx?ExamID=" + examid);
        }
        if (e.CommandName.ToLower().Equals("pass"))
        {
            Js.InfoArtMsg(this, "考试已通过，不能再次参加考试！");
        }
        if (e.CommandName.ToLower().Equals("dateout"))
        {
            Js.InfoArtMsg(this, "非考试时间，不能参加考试！");
        }
        if (e.CommandName.ToLower().Equals("notuse"))
        {
            Js.InfoArtMsg(this, "考试停用，不能参加考试！");
        }
    }

    protected void gvAchievement_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            LinkButton lb = (LinkButton)e.Row.FindControl("ibtnEdit");
            if (e.Row.Cells[3].Text == "&nbsp;")
            {
                e.Row.Cells[3].Text = "未考试";
            }
            if (e.Row.Cells[4].Text == "&nbsp;")
            {
                e.Row.Cells[3].Text = "未考试";
                e.Row.Cells[4].Text = "未考试";
            }
            else
            {
                if (e.Row.Cells[4].Text == "2")
                {
                    e.Row.Cells[4].Text = "未通过";
                }
                else
                {
                    e.Row.Cells[4].Text = "通过";
                    lb.CommandName = "pass";
                }
            }
            // Cells 1 and 2 hold the start and end times; outside that window "dateout" replaces
            // "pass", so a passed exam whose window has closed shows the time message.
            if (DateTime.Parse(e.Row.Cells[1].Text.Trim()) > DateTime.Now || DateTime.Parse(e.Row.Cells[2].Text.Trim()) < DateTime.Now)
            {
                lb.CommandName = "dateout";
            }
            // Checked last, a "0" flag overrides every other command with "notuse".
            if (e.Row.Cells[6].Text == "0")
            {
                lb.CommandName = "notuse"; 
            }

        }
    }

    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("ExamInToLFRM.aspx");
    }
}
