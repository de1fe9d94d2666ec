/*
 * Lists the current user's courses with their exams in a paged grid, and lets the user start an
 * exam from a row. The two radio buttons choose which query feeds the grid. RowDataBound gives
 * each row's button a command name, and RowCommand turns that name into a redirect to the exam
 * page or a message. The zero-based grid page is kept in ViewState["dex1"] across postbacks.
 * pagaIndex is the one-based pager page; it goes back to 1 on every request, and only PageChanging
 * sets it before binding.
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

public partial class Exam_AddExamLFRM : LMS.PageBase
{
    private int pagaIndex = 1; 
     protected void Page_Load(object sender, EventArgs e)
    {
        Response.Buffer = true;
        Response.ExpiresAbsolute = DateTime.Now;
        Response.Expires = 0;
        Response.CacheControl = "no-cache";
        if (!IsPostBack)
        {
            this.ViewState["dex1"] = 0;
           this.BindData();
        }
    }

    private void BindData()
    {
        if (rbtnNotMust.Checked == true)
        {
            // Columns 5 to 8 are made visible during DataBind so their cells hold values when
            // RowDataBound reads them. They are hidden again after binding so they are not shown.
            this.gvAchievement.Columns[5].Visible = true;
            this.gvAchievement.Columns[6].Visible = true;
            this.gvAchievement.Columns[7].Visible = true;
            this.gvAchievement.Columns[8].Visible = true;
            // If neither radio button is checked, neither block runs and the grid is not bound on
            // this request.
            DataSet ds = AchievementBFL.Instance.GetCourseByUserID(SysAccess.UserId);
        gvAchievement.PageIndex = int.Parse(this.ViewState["dex1"].ToString());
        this.myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
        this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        // Both pagers are driven separately: the grid uses the zero-based index from ViewState,
        // and the pager uses the one-based pagaIndex.
        this.myAspNetPager.CurrentPageIndex = pagaIndex;
        this.gvAchievement.DataSource = ds;
        this.gvAchievement.DataBind();
        this.gvAchievement.Columns[5].Visible = false;
        this.gvAchievement.Columns[6].Visible = false;
        this.gvAchievement.Columns[7].Visible = false;
        this.gvAchievement.Columns[8].Visible = false;
        }
        if (rbtnMust.Checked == true)
        {
            this.gvAchievement.Columns[5].Visible = true;
            this.gvAchievement.Columns[6].Visible = true;
            this.gvAchievement.Columns[7].Visible = true;
            this.gvAchievement.Columns[8].Visible = true;
            DataSet ds = ApplyCourseBFL.Instance.GetCourseAndExam(SysAccess.UserId, SysAccess.Position);
            gvAchievement.PageIndex = int.Parse(this.ViewState["dex1"].ToString());
            this.myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
            this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
            this.myAspNetPager.CurrentPageIndex = pagaIndex;
            this.gvAchievement.DataSource = ds;
            this.gvAchievement.DataBind();
            this.gvAchievement.Columns[5].Visible = false;
            this.gvAchievement.Columns[6].Visible = false;
            this.gvAchievement.Columns[7].Visible = false;
            this.gvAchievement.Columns[8].Visible = false;
        }
    }
    protected void AspNetPager1_PageChanging(object src, PageChangingEventArgs e)
    {
        // The pager numbers pages from 1 and the grid from 0; for example, NewPageIndex 3 stores 2
        // for the grid.
        this.ViewState["dex1"] = e.NewPageIndex - 1;
        pagaIndex = e.NewPageIndex;
        this.BindData();
    }
   
    protected void gvAchievement_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string strID = string.Empty;
        string examid = string.Empty;
        try
        {
            // If the command source is not inside a grid row, or a data key is missing, the
            // exception is swallowed and both ids stay empty.
            Control ctl = e.CommandSource as Control;
            GridViewRow gvr = ctl.NamingContainer as GridViewRow;
            int FRow = gvr.RowIndex;
            // Value is the first data key and Values[1] is the second; the redirect below carries
            // both.
            strID = gvAchievement.DataKeys[FRow].Value.ToString();//课程ID
            examid = gvAchievement.DataKeys[FRow].Values[1].ToString();//考试ID
        }
        catch
        {
        }
        // RowDataBound sets exactly one command name per button, so at most one of these branches
        // runs for a click.
        if (e.CommandName.ToLower().Equals("add"))////参加考试
        {
            this.Response.Redirect("../Exam/OnLineExam.aspx?ExamID=" + examid+"&&CourseID="+strID);
        }
        if (e.CommandName.ToLower().Equals("pass"))////通过考试不能重考
        {
            Js.InfoArtMsg(this, "考试已通过，不能再次参加考试！");
        }
        if (e.CommandName.ToLower().Equals("dateout"))////考试未到时间
        {
            Js.InfoArtMsg(this, "考试时间未到，不能参加考试！");
        }
        if (e.CommandName.ToLower().Equals("not"))////没有考试设置
        {
            Js.InfoArtMsg(this, "没有考试设置，不能参加考试！");
        }
        if (e.CommandName.ToLower().Equals("norexam"))
        {
            Js.InfoArtMsg(this, "考试已考过，不能重新考试！");
         }
        if (e.CommandName.ToLower().Equals("datenotgo"))////重考时间未到
        {
            Js.InfoArtMsg(this, "重考间隔时间未到，不能参加考试！");
        }
    }
    protected void gvAchievement_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            //1,为鼠标移动行添加背景色,当鼠标离开时恢复颜色   
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            LinkButton strID = (LinkButton)e.Row.FindControl("ibtnEdit");//参加考试
            Label ispass = (Label)e.Row.FindControl("lblIsPass");//考试是否通过
            Label examvalue = (Label)e.Row.FindControl("lblExamMark");//考试分数
            // A mark of -1 is shown as 0.
            if (examvalue.Text == "-1")
            {
                examvalue.Text = "0";
            }
            // "add" is the default. The checks below may override it in order, so a later match
            // wins: pass, then dateout, then not, then norexam.
            strID.CommandName = "add";
            // An empty value in a bound cell renders as "&nbsp;", which is why these tests compare
            // against it.
            if (e.Row.Cells[2].Text == "&nbsp;")//是否到考试
            {
                e.Row.Cells[2].Text = "未考试";
            }
            if (ispass.Text == "&nbsp;")
            {
                // When there is no pass state, the exam cell is also marked as not taken, even if
                // it held a value.
                e.Row.Cells[2].Text = "未考试";
                ispass.Text = "未通过";
            }
            else
            {
                switch (ispass.Text)
                {//如果考试已经通过，则时限服务器端改变ibtnEditid的commadname值为pass
                    // Only "2" counts as not passed; any other non-empty value is treated as
                    // passed and blocks a retake.
                    case "2"://未通过
                        ispass.Text = "未通过";
                        break;
                    default://已通过
                        ispass.Text = "通过";
                        strID.CommandName = "pass";
                        break;
                }
            }
            // With no day count, or 0, the date cell shows that there is no limit and no date
            // check is made.
            if (e.Row.Cells[5].Text == "&nbsp;" || e.Row.Cells[5].Text == "0")
            {
                e.Row.Cells[1].Text = " 不限";
            }
            else
            {
                // The shown date is Cells[1] plus Cells[5] days. For example, with Cells[5] = 7
                // the date moves 7 days later, and if the result is today or later the button gets
                // dateout.
                DateTime datatime = DateTime.Parse(e.Row.Cells[1].Text);
                int value = int.Parse(e.Row.Cells[5].Text);
                datatime = datatime.AddDays(value);

                e.Row.Cells[1].Text = datatime.ToString("yyyy-MM-dd");
                if (strID.CommandName != "pass")
                {
                    if (datatime >= DateTime.Today)
                    {
                        strID.CommandName = "dateout";////考试时间未到
                    }
                }
            }
            // A missing value in Cells[6] overrides pass and dateout with not.
            if (e.Row.Cells[6].Text == "&nbsp;")
            {
                strID.CommandName = "not";////没有考试设置
            }
            // A row with an exam taken and Cells[7] equal to "2" gets norexam, which overrides
            // every earlier command name.
            if (e.Row.Cells[2].Text != "未考试" && e.Row.Cells[7].Text == "2")
            { 
                strID.CommandName = "norexam";
             }
            
        }
    }
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("ExamInToLFRM.aspx");
    }
    protected void rbtnMust_CheckedChanged(object sender, EventArgs e)
    {
        BindData();
    }
}
