/*
 * Lists a user's courses with their learning time in a grid and sends the user to the learning
 * page for a chosen row. BindData loads the rows for UserId, shows or hides the table, and sets
 * Count to 1 or 0 as a has-rows flag. Row binding replaces type codes with labels, and the row
 * command builds the redirect from the row's data keys. IDs is saved to ViewState on the first
 * request, so the command, which runs on a postback, still sees the first render's value.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class UserControls_CourseLearnTime : System.Web.UI.UserControl
{
    private string userid;
    public string UserId
    {
        get { return userid; }
        set { userid = value; }
    }

    /// <summary>
    /// 共加载几个课程
    /// </summary>
    private int count;
    public int Count
    {
        get { return count; }
        set { count = value; }
    }

    /// <summary>
    /// 页面类型ID
    /// </summary>
    private string ids;
    public string IDs
    {
        get { return ids; }
        set { ids = value; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            ViewState["ids"] = ids;
            this.BindData();
        }
    }

    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindData()
    {
        System.Data.DataTable dt = LMS.BFL.LicenseBFL.Instance.GetCourseLearnTime(userid).Tables[0];
        if (dt.Rows.Count > 0)
        {
            count = 1;
            tab.Style.Add("display", "block");
        }
        else
        {
            count = 0;
            tab.Style.Add("display", "none");
        }
        this.gvCourseTime.DataSource = dt;
        this.gvCourseTime.DataBind();
    }

    protected void gvCourseTime_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            //添加背景样式
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c;");
            //绑定类
            if (e.Row.Cells[0].Text == "1")
            {
                e.Row.Cells[0].Text = "单独课程";
            }
            else if (e.Row.Cells[0].Text == "2")
            {
                e.Row.Cells[0].Text = "岗位执照";
            }
            else if (e.Row.Cells[0].Text == "3")
            {
                e.Row.Cells[0].Text = "培训计划";
            }
        }
    }

    protected void gvCourseTime_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string courseId = string.Empty;
        string lcId = string.Empty;
        string state = string.Empty;
        Control cb = e.CommandSource as Control;
        // The command source must sit inside a grid row, because its naming container is cast to
        // GridViewRow and that row's RowIndex selects the data keys.
        GridViewRow gvr = cb.NamingContainer as GridViewRow;
        int rowIndex = gvr.RowIndex;
        // The three keys are read by position, so the grid's key list must hold the course ID, the
        // lcId value and the state, in that order.
        courseId = this.gvCourseTime.DataKeys[rowIndex].Values[0].ToString();
        lcId = this.gvCourseTime.DataKeys[rowIndex].Values[1].ToString();
        state = this.gvCourseTime.DataKeys[rowIndex].Values[2].ToString();
        // Only the edit command, in any letter case, redirects; state 1, 2 or 3 is passed on as
        // the type parameter, and other states do nothing. Example: courseId 12, lcId 4, state 2
        // and a saved IDs of "0" lead to index.aspx?comid=10&Id=12&type=2&pid=4. IDs "1" leads
        // instead to Learn/LearnCourse.aspx with the same query.
        if (e.CommandName.ToLower().Equals("edit"))
        {
            if (state == "1")
            {
                if (Convert.ToString(ViewState["ids"]) == "1")
                {
                    Response.Redirect("Learn/LearnCourse.aspx?Id=" + courseId + "&type=1&pid=" + lcId + "");
                }
                else
                {
                    Response.Redirect("index.aspx?comid=10&Id=" + courseId + "&type=1&pid=" + lcId + "");
                }
            }
            else if (state == "2")
            {
                if (Convert.ToString(ViewState["ids"]) == "1")
                {
                    Response.Redirect("Learn/LearnCourse.aspx?Id=" + courseId + "&type=2&pid=" + lcId + "");
                }
                else
                {
                    Response.Redirect("index.aspx?comid=10&Id=" + courseId + "&type=2&pid=" + lcId + "");
                }
            }
            else if (state == "3")
            {
                if (Convert.ToString(ViewState["ids"]) == "1")
                {
                    Response.Redirect("Learn/LearnCourse.aspx?Id=" + courseId + "&type=3&pid=" + lcId + "");
                }
                else
                {
                    Response.Redirect("index.aspx?comid=10&Id=" + courseId + "&type=3&pid=" + lcId + "");
                }
            }
        }
    }
}
