/*
 * Lets a user create or edit an activity in a plan by picking a course from a filterable, paged
 * grid. Page_Load copies the plan and activity ids from the query string into hidden fields and
 * fills the course-type filter. When editing, it also caches the activity in ViewState and shows
 * its course. The filter, search and pager events all rebuild the grid through BindCourseData.
 * Choosing a row stores the course id in a hidden field, and btnSave_Click reads the hidden fields
 * to add a new activity with its plan link or to update the cached one.
 */
using System;
using System.Data.SqlClient;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using Wuqi.Webdiyer;
using LMS.Model;
using LMS.BFL;

public partial class Plan_AddCourse : System.Web.UI.Page
{
    /// <summary>
    /// 页面加载
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Query values are copied only on the first request; later postbacks rely on the hidden
        // fields keeping them.
        if (!IsPostBack)
        {
            if (Request.QueryString["planid"] != null)
            {
                hidePlanID.Value = Request.QueryString["planid"].ToString();
            }
            if (Request.QueryString["ID"] != null)
            {
                hideActivityID.Value = Request.QueryString["ID"].ToString();
            }

            //初始化课程类别选择
            IntiData();
            //加载数据
            BindCourseData();
        }
    }

    #region 绑定课程显示数据
    /// <summary>
    /// 初始化数据
    /// </summary>
    private void IntiData()
    {
        // Only undeleted course types are listed, with names cut to 20 characters and the type id
        // as the value; the empty-valued "全部" item at index 0 means no type filter.
        IList<CourseType> list = CourseTypeBFL.Instance.GetCourseTypeList(" and deleted=0");
        for (int i = 0; i < list.Count; i++)
        {
            ddlCourseType.Items.Add(new ListItem(Common.CutString(list[i].Name, 20), list[i].TypeID.ToString()));
        }
        ddlCourseType.Items.Insert(0, new ListItem("全部", ""));
    }

    /// <summary>
    /// Fields are recreated on every request, so pageIndex is 1 unless the pager event sets it
    /// before binding.
    /// </summary>
    int pageIndex = 1;//代表页数
    int pagesize = 5;//代表设置的每页数量
    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindCourseData()
    {
        //（1）活动信息
        if (!IsPostBack && Request.QueryString["ID"] != null)
        {
            // In edit mode on first load, the activity is cached in ViewState for btnSave_Click to
            // modify; its ActivityID holds the linked course id, as btnSave_Click stores it, so
            // the course is looked up by that value.
            Activity actModel = ActivityBFL.Instance.GetActivity(int.Parse(Request.QueryString["ID"].ToString()));
            this.ViewState["Activity"] = actModel;
            //[1].活动名称
            txtActivityName.Text = actModel.Name;
            //[2].课程信息
            Course course = CourseBFL.Instance.GetCourse(actModel.ActivityID.Value);
            if (course != null)
            {
                lblSelectCourse.Text = course.Name;
                hideCourseId.Value = course.CourseID.ToString();
            }
        }

        //（2）课程信息
        string strwhere = " and state=1 and deleted=0 ";
        // The typed name is matched as a substring, with single quotes doubled before it goes
        // inside the quoted SQL literal, e.g. O'Neil becomes O''Neil.
        if (txtCourseName.Text.Trim() != "")
        {
            strwhere = strwhere + " and name like '%" + txtCourseName.Text.Trim().Replace("'", "''") + "%'";
        }
        int nTypeId;
        // A type condition is added only when the selection parses as an integer, so "全部" adds
        // nothing.
        if (ddlCourseType.SelectedValue != "" && int.TryParse(ddlCourseType.SelectedValue, out nTypeId))
        {
            strwhere = strwhere + " and typeid=" + nTypeId;
        }

        IList<Course> lstCourse = CourseBFL.Instance.GetCourseList(strwhere);
        // The whole filtered list is bound and the pager gets the total count, so 12 courses at 5
        // per page give 3 pages.
        myAspNetPager.RecordCount = lstCourse.Count;
        myAspNetPager.PageSize = pagesize;
        myAspNetPager.CurrentPageIndex = pageIndex;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        gvCourse.DataSource = lstCourse;
        gvCourse.DataBind();
    }
    #endregion

    #region 事件
    /// <summary>
    /// 课程选择行命令：点击【选择课程】按钮
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvCourse_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string strCourseID = string.Empty;
        System.Web.UI.Control c = e.CommandSource as System.Web.UI.Control;

        // The clicked control's naming container is its grid row; its DataKeys entry gives the
        // course id and its first cell shows the course name.
        GridViewRow row = c.NamingContainer as GridViewRow;
        strCourseID = gvCourse.DataKeys[row.RowIndex].Value.ToString();
        if (e.CommandName.Equals("addasaactivity"))
        {
            try
            {
                // Selecting only sets the hidden course id and the labels, and nothing is saved
                // until btnSave_Click. The course name also replaces whatever activity name was
                // typed.
                lblSelectCourse.Text = "【" + gvCourse.Rows[row.RowIndex].Cells[0].Text + "】";
                hideCourseId.Value = strCourseID;
                txtActivityName.Text = gvCourse.Rows[row.RowIndex].Cells[0].Text;
            }
            catch
            {
                return;
            }
        }
    }

    /// <summary>
    /// 分页
    /// </summary>
    /// <param name="src"></param>
    /// <param name="e"></param>
    protected void AspNetPager1_PageChanging(object src, PageChangingEventArgs e)
    {
        // The pager numbers pages from 1 while the GridView counts from 0, so new page 3 becomes
        // PageIndex 2.
        gvCourse.PageIndex = e.NewPageIndex - 1;
        pageIndex = e.NewPageIndex;
        BindCourseData();
    }
    #endregion

    /// <summary>
    /// 保存：如果活动ID为空，则新增活动；否则，修改活动
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(txtActivityName.Text.Trim()))
        {
            Js.InfoMsg(this, "活动名称不能为空");
            return;
        }
        // Saving stops while the hidden course id still holds "0", meaning no course has been
        // chosen.
        if (hideCourseId.Value == "0")
        {
            Js.InfoMsg(this, "请选择该活动对应的课程！");
            return;
        }

        #region 新增活动信息

        int nPlanId = int.Parse(hidePlanID.Value);
        int ntype = 1;
        string strName = txtActivityName.Text.Trim();
        DateTime dtTime = DateTime.Now;
        // With no id in the query string the add branch runs; otherwise the activity cached in
        // ViewState on first load is updated.
        if (Request.QueryString["id"] == null)
        {
            Activity actModel = new Activity
            {
                Name = strName,
                Type = ntype,
                PlanID = nPlanId,
                ActivityID = 0,
                SetID = 0,
                Deleted = 0,
                LastWriteTime = dtTime
            };

            try
            {
                // The activity is first inserted with ActivityID 0, then linked to the plan
                // through an ActivityInPlan record. Finally UpdateActivityIDByID writes the chosen
                // course id onto the new record.
                string strID = ActivityBFL.Instance.AddActivity(actModel).ToString();
                if (!string.IsNullOrEmpty(strID))
                {
                    #region 修改活动的ID属性
                    // The new id is kept in the hidden field, and the name box is cleared
                    // afterwards so another activity can be entered.
                    hideActivityID.Value = strID;
                    //更改计划报名中的计划ID与活动ID的关系
                    ActivityInPlan actInPlanModel = new ActivityInPlan
                    {
                        PlanID = int.Parse(hidePlanID.Value),
                        ActivityID = int.Parse(strID),
                        LastWriteTime = DateTime.Now
                    };
                    ActivityInPlanBFL.Instance.AddActivityInPlan(actInPlanModel);
                    //更改活动id
                    ActivityBFL.Instance.UpdateActivityIDByID(int.Parse(strID), int.Parse(hideCourseId.Value));

                    Js.InfoArtMsg(this, "新增活动成功！", "succeed");
                    txtActivityName.Text = "";
                    #endregion
                }
                else
                {
                    Js.InfoArtMsg(this, "新增活动失败！");
                }
            }
            catch
            {
                Js.InfoArtMsg(this, "新增活动失败！");
            }
        }
        #endregion


        #region 修改活动信息

        else
        {
            // The ViewState copy keeps its own ID and other fields; name, type, plan, time and
            // course id are overwritten before UpdateActivity, and the course link is written
            // again through UpdateActivityIDByID.
            Activity a = (Activity)this.ViewState["Activity"];
            a.Name = strName;
            a.Type = ntype;
            a.PlanID = nPlanId;
            a.ActivityID = int.Parse(hideCourseId.Value);
            a.LastWriteTime = dtTime;

            try
            {
                ActivityBFL.Instance.UpdateActivity(a);
                //更改活动id
                ActivityBFL.Instance.UpdateActivityIDByID(a.ID.Value, int.Parse(hideCourseId.Value));
                Js.InfoArtMsg(this, "修改成功！", "succeed");
            }
            catch
            {
                Js.InfoArtMsg(this, "修改失败！");
            }
        }
        #endregion
    }
    /// <summary>
    /// 课程类别选择
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ddlCourseType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Changing the type filter rebinds with the current name and type filters, starting from
        // page 1.
        BindCourseData();
    }
    /// <summary>
    /// 课程名称查询
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        BindCourseData();
    }
}
