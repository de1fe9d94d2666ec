/*
 * Shows a paged list of alone-exam results, filtered by user, course name, course dropdown and
 * exam date range. Page_Load sets the breadcrumb from the numfos query value and binds once. Later
 * searches and pager clicks post back and call BindData again with the current filter fields.
 * RowDataBound then turns user IDs into names through the authority service, and mark and pass
 * codes into readable text. A check command opens that user's exam in a popup.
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
using LMS.Model;
using SMART.Web.Tool;
using System.Drawing;

public partial class Exam_AllAloneExamMarkLFRM : LMS.PageBase
{
    AuthorityServiceClient client = new AuthorityServiceClient();
    /// <summary>
    /// Starts at 1 on every request, so only the pager handler moves it before BindData; a search
    /// always shows the first page.
    /// </summary>
    private int pageIndex = 1;//第几页

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Request.QueryString["numfos"] != null)
            {
                if (Request.QueryString["numfos"] == "1")
                {
                    lblnum.Text = "考试管理 > 成绩管理 > 综合考试成绩";
                }
                else if (Request.QueryString["numfos"] == "2")
                {
                    lblnum.Text = "报表管理 > 明细报表 > 综合成绩报表";
                }
            }
            BindData();
        }
    }

    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindData()
    {
        int intRow, RecordCount;
        int pagesize = 10;//每页显示记录数量
        string coursename = "";
        if (ProcessSqlStr(this.txtCourseName.Text.ToString().Trim()).Trim()!="")
            coursename = ProcessSqlStr(this.txtCourseName.Text.ToString().Trim()).Trim();
        string username = "";
        try
        {
            if (txtUserName.Text.Trim() != "")
            {
                // The user box text is split on '-' and its third part is taken as the user name,
                // e.g. "x-y-z" gives "z"; fewer than three parts throw inside the try and username
                // stays empty.
                string[] array = txtUserName.Text.Trim().Split(new char[] { '-' });
                username = array[2].ToString();
            }
        }
        catch
        { }
        // The second table of the result holds this page's rows, and RecordCount returns the total
        // across all pages for the pager.
        DataSet ds = AchievementBFL.Instance.AdminSelectAloneExamMark(username,coursename, this.ddlCourseName.SelectedValue, this.txtExamTimeStart.Value, this.txtExamTimeEnd.Value, pagesize, pageIndex, out RecordCount, out intRow);
        myAspNetPager.RecordCount = RecordCount;
        myAspNetPager.PageSize = pagesize;
        myAspNetPager.CurrentPageIndex = pageIndex;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";//显示总记录数
        gvAchievement.DataSource = ds.Tables[1];
        gvAchievement.DataBind();
    }

    /// <summary>
    /// 分页事件
    /// </summary>
    /// <param name="src"></param>
    /// <param name="e"></param>
    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        pageIndex = e.NewPageIndex;
        BindData();
    }

    //查询数据
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        //判断输入时间合理性
        if (this.txtExamTimeStart.Value == "" || this.txtExamTimeEnd.Value == "")
        {
            // With either date empty the search runs without comparing the dates.
            BindData();
            return;
        }
        else if (this.txtExamTimeStart.Value != "" && this.txtExamTimeEnd.Value != "")
        {
            // Dates are parsed only when both are given; a start later than the end shows a
            // message and skips binding.
            if (DateTime.Parse(this.txtExamTimeStart.Value) > DateTime.Parse(this.txtExamTimeEnd.Value))
            {
                Js.InfoArtMsg(this.Page, "开始时间不能大于结束时间！");
                return;
            }
        }
        BindData();
    }
    //给gvAchievement加鼠标经过效果和鼠标离开效果
    protected void gvAchievement_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {

            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'"); //移动到行上变成的颜色
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c"); //离开后显示的颜色
            if (e.Row.Cells[0].Text != "")
            {
                // Cell 0 holds the user ID from the data; if no user comes back, reading UserCName
                // throws and the cell keeps the raw ID.
                SMART_Authority.Model.User student = client.GetUserById(e.Row.Cells[0].Text.Trim());
                try
                {
                    e.Row.Cells[0].Text = student.UserCName;
                }
                catch
                {
                    e.Row.Cells[0].Text = e.Row.Cells[0].Text;
                }
            }
            // GridView renders an empty value as &nbsp;, which here marks a row with no exam
            // taken.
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
                // Only numeric marks reach here; a mark of 60 or more is drawn green, e.g. 75 is
                // green and 59 keeps the default colour.
                if (int.Parse(e.Row.Cells[2].Text.Trim()) >= 60)
                {
                    e.Row.Cells[2].ForeColor = Color.Green;
                    e.Row.Cells[2].Font.Bold = false;
                }
            }
            if (e.Row.Cells[3].Text.Trim() == "&nbsp;")
            {
                e.Row.Cells[3].Text = "未考试";
            }
            else
            {
                // Status 1 becomes passed in green and 2 not passed in maroon; any other value is
                // left as it came.
                switch (e.Row.Cells[3].Text.Trim())
                {
                    case "1":
                        e.Row.Cells[3].Text = "已通过";
                        e.Row.Cells[3].ForeColor = Color.Green;
                        break;
                    case "2":
                        e.Row.Cells[3].Text = "未通过";
                        e.Row.Cells[3].ForeColor = Color.Maroon;
                        break;
                }
            }
        }
    }
   
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        this.Response.Redirect("MarkInToLFRM.aspx");
    }

    protected void gvAchievement_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        System.Web.UI.Control ctl = e.CommandSource as System.Web.UI.Control;
        GridViewRow gvRow = ctl.NamingContainer as GridViewRow;
        int index = gvRow.RowIndex;
        if (e.CommandName.ToLower().Equals("check"))
        {
            //给参数赋值
            string userid = ((Label)gvRow.FindControl("lblUserId")).Text;
            string examid =((Label)gvRow.FindControl("lblExamId")).Text;
            //调用页面弹出层打开
            string str = "LockOldExamLFRM.aspx?userid=" + userid + "&examid=" + examid+"&examtype=3";
            // The popup URL carries examtype=3 with the row's user and exam IDs and is opened by
            // the client-side showWindow function.
            Js.RegisterStartupScript(this, "showWindow('" + str + "');");
        }
    }
}
