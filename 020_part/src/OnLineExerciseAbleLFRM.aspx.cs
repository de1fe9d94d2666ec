/*
 * Lists the courses open to the current user's position for online exercise and sends the user to
 * the exercise page of a chosen course. The whole course set is loaded on every bind, and the
 * GridView pages it with a zero-based index kept in ViewState["dex1"]. The external pager shows
 * the one-based page and the total row count. Row binding shortens long text in the second column.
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
using SMART.Web.Tool;

public partial class Exam_OnLineExerciseAbleLFRM : LMS.PageBase
{
    int pagaIndex = 1;
    private void BindData()
    {
        DataSet ds = AchievementBFL.Instance.GetCourseInfoInLicense(SysAccess.UserId, SysAccess.Position);

        // ViewState keeps the zero-based grid page across postbacks, so a later bind stays on the
        // page last chosen.
        gvAchievement.PageIndex = int.Parse(ViewState["dex1"].ToString());
        myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        myAspNetPager.CurrentPageIndex = pagaIndex;
        gvAchievement.DataSource = ds;
        gvAchievement.DataBind();
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            ViewState["dex1"] = 0;
            BindData();
        }

    }
    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        // The pager is one-based and the grid zero-based, so pager page 3 becomes grid page 2;
        // pagaIndex starts at 1 on each request, so it is set here before binding.
        ViewState["dex1"] = e.NewPageIndex - 1;
        pagaIndex = e.NewPageIndex;
        BindData();
    }
    protected void gvAchievement_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string chapterid = string.Empty;
        try
        {
            Control ctl = e.CommandSource as Control;
            GridViewRow row = ctl.NamingContainer as GridViewRow;
            int i = row.RowIndex;
            // If the row or its data key can't be read, the exception is swallowed and chapterid
            // stays empty, so the redirect carries an empty CourseID.
            chapterid = this.gvAchievement.DataKeys[i].Value.ToString();
        }
        catch
        {
        }

        if (e.CommandName.ToLower().Equals("add"))
        {
            Response.Redirect("../Exam/OnLineExercise.aspx?CourseID=" + chapterid);
        }
    }

   
    protected void gvAchievement_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            //当鼠标停留时更改背景色
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            //当鼠标移开时还原背景色
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            // Text over 80 characters is cut to 80 and "..." appended: a 100-character text
            // becomes 83 characters.
            if (e.Row.Cells[1].Text.Length > 80)
            {
                e.Row.Cells[1].Text = e.Row.Cells[1].Text.Substring(0, 80);
                e.Row.Cells[1].Text = e.Row.Cells[1].Text + "...";
            }

        }
    }
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("ExerciseInToLFRM.aspx");
    }
 
}
