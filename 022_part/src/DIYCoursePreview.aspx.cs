/*
 * Shows a preview list of courses that are not deleted, filtered by name, type and enabled state.
 * Each course is joined with its type name and the list is sorted newest first. The page requires
 * the CourseSEE right. If there are no course types, it shows a message and sends the user to
 * CourseTypeLFRM.aspx. Paging sets the page index and rebinds. The "show" row command opens the
 * course in LearnCourse.aspx.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LMS.BFL;
using LMS.Model;
using Wuqi.Webdiyer;
using SMART.Web.Tool;

public partial class Course_DIYCoursePreview : LMS.PageBase
{
    /// <summary>
    /// Current 1-based page. It starts at 1 on every request, and only the pager handler changes
    /// it, so a search binds page 1.
    /// </summary>
    private int pageIndex = 1;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!CheckRight("CourseSEE"))
        {
            Response.Redirect("~/Err_NoRight.aspx");
        }
        if (!IsPostBack)
        {
            DataSet ds_CourseType = CourseBFL.Instance.GetCourseTypeDS("");
            // Filters and the list are built only when at least one course type exists.
            if (ds_CourseType.Tables[0].Rows.Count > 0)
            {
                InitData();
                BindData();
            }
            else
            {
                js.MessageBox(this, "没有课程类别数据，请先添加！", "CourseTypeLFRM.aspx");
            }
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void InitData()
    {
        // The empty value means all types; BindData then adds no type filter.
        ddlSearchType.Items.Insert(0, new ListItem("全部", ""));
        DataSet ds_Type = CourseBFL.Instance.GetCourseTypeDS("");
        Common.BindDropDownList(ddlSearchType, ds_Type, "-1", "TypeID", "ParentID", "Name", -1, "");

        // Values 2, 1 and 0 stand for all, enabled and disabled. BindData tests SelectedIndex, so
        // index 0 adds no state filter.
        rblState.Items.Insert(0, new ListItem("全部", "2"));
        rblState.Items.Insert(1, new ListItem("启用", "1"));
        rblState.Items.Insert(2, new ListItem("停用", "0"));
        rblState.Items[0].Selected = true;
    }
    /// <summary>
    /// 绑定课程数据
    /// </summary>
    private void BindData()
    {
        string strWhere = " and deleted=0 ";
        if (txtSearchName.Text.Trim() != "")
        {
            // Single quotes are doubled so the text stays inside the quoted LIKE literal.
            strWhere += " and name like '%" + txtSearchName.Text.Replace("'", "''") + "%' ";
        }
        if (ddlSearchType.SelectedValue != "")
        {
            strWhere += " and typeid =" + int.Parse(ddlSearchType.SelectedValue);
        }
        if (rblState.SelectedIndex != 0)
        {
            strWhere += " and state =" + int.Parse(rblState.SelectedValue);
        }
        IList<Course> listCourse = CourseBFL.Instance.GetCourseList(strWhere);
        IList<CourseType> listCourseType = CourseBFL.Instance.GetCourseTypeList("");
        // Inner join: a course whose TypeID matches no type is left out of the list.
        var list = from c in listCourse
                   join p in listCourseType on c.TypeID equals p.TypeID
                   select new
                    {
                        CourseID = c.CourseID,
                        Name = c.Name,
                        TypeName = p.Name,
                        Point = c.Point,
                        Minutes = c.Minutes,
                        Cost = c.Cost,
                        Credit = c.Credit,
                        IsCanApply = c.IsCanApply,
                        IsMustExam = c.IsMustExam,
                        State = c.State,
                        PhotoPath = c.PhotoPath,
                        LastWriteTime = c.LastWriteTime
                   };
        // RecordCount is the full joined count. The whole sorted list is bound below, and
        // gvCourse.PageIndex picks the page that is shown.
        myAspNetPager.RecordCount = list.ToList().Count;
        gvCourse.PageIndex = pageIndex - 1;

        myAspNetPager.CurrentPageIndex = pageIndex;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";

        gvCourse.DataSource = list.OrderByDescending(x => x.LastWriteTime).ToList();
        gvCourse.DataBind();

    }

    #region 分页
    protected void AspNetPager1_PageChanging(Object src, PageChangingEventArgs e)
    {
        pageIndex = e.NewPageIndex;
        BindData();
    }

    #endregion

    /// <summary>
    /// 查询按钮
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        BindData();
    }

    /// <summary>
    /// 页面命令
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvCourse_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string id = string.Empty;
        try
        {
            // If the key lookup fails, the error is shown and id stays empty.
            Control c = e.CommandSource as Control;
            GridViewRow row = c.NamingContainer as GridViewRow;
            int index = row.RowIndex;
            id = gvCourse.DataKeys[index].Value.ToString();
        }
        catch (Exception eror)
        {
            #region 异常处理
            js.MessageBox(this, Common.SubLongInfo(eror.ToString()));
            #endregion
        }
        // "show" is matched case-insensitively. The course key is passed as both Id and pid.
        if (e.CommandName.ToLower().Equals("show"))
        {
            Response.Redirect("../Learn/LearnCourse.aspx?Id=" + id + "&type=1&pid=" + id + "&show=1");
        }
    }

    /// <summary>
    /// 数据绑定处理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvCourse_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Keeps the row's current background color in the client variable c so that mouseout
            // can restore it.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            Label lblIsMustExam = (Label)e.Row.FindControl("lblIsMustExam");
            // "1" shows as a green "是"; anything else shows as a red "否". The state label below
            // follows the same rule.
            if (lblIsMustExam.Text.Trim() == "1")
            {
                lblIsMustExam.Text = "是";
                lblIsMustExam.ForeColor = System.Drawing.Color.Green;
            }
            else
            {
                lblIsMustExam.Text = "否";
                lblIsMustExam.ForeColor = System.Drawing.Color.Red;
            }
            Label lblState = (Label)e.Row.FindControl("lblState");
            if (lblState.Text.Trim() == "1")
            {
                lblState.Text = "启用";
                lblState.ForeColor = System.Drawing.Color.Green;
            }
            else
            {
                lblState.Text = "停用";
                lblState.ForeColor = System.Drawing.Color.Red;
            }

        }
    }

    /// <summary>
    /// 查询课程附件
    /// </summary>
    /// <param name="CourseID"></param>
    /// <returns></returns>
    public static DataView GetCourseAdjunctDS(string CourseID)
    {
        // Returns the default view of the first table of the course's attachment DataSet.
        DataSet ds = CourseBFL.Instance.GetCourseAdjunct(CourseID);
        return ds.Tables[0].DefaultView;
    }
}
