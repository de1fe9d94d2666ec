/*
 * Ranks courses by satisfaction degree over a date range and pages the result with an AspNetPager.
 * The search button and the pager both call BindData. BindData loads every course and joins each
 * one to its course type. It then computes each course's degree for the chosen dates, sorts by
 * degree from highest to lowest, and cuts out the current page. Page_Load only sets the breadcrumb
 * label from the numfos query value.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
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
using System.Collections.Generic;
using Label = System.Web.UI.WebControls.Label;

public partial class Repoort_CourseDegree : System.Web.UI.Page
{
    /// <summary>
    /// One-based page number; it starts at 1 on each request and only the pager event changes it
    /// before rebinding.
    /// </summary>
    private int pageIndex = 1;

    protected void Page_Load(object sender, EventArgs e)
    {
        //从欢迎界面传值区分为我的学习课程排行榜或者是报表管理课程评分排行

        if (this.Request.QueryString["numfos"] != null)
        {
            // numfos "1" and "2" select different breadcrumbs; any other non-null value leaves the
            // label as the markup set it.
            if (this.Request.QueryString["numfos"] == "1")
            {
                this.lblnum.Text = "我的学习 > 课程排行榜";
            }
            else if (this.Request.QueryString["numfos"] == "2")
            {
                this.lblnum.Text = "报表管理 > 排行榜 > 课程评分排行"; 
            }
        }
        else
        {
            this.lblnum.Text = "课程排行榜"; 
        }
        

    }

    private void BindData()
    {
        try
        {
            string params1 = "";

            DataTable dt = CourseBFL.Instance.GetCourseDS(params1).Tables[0];
            IList<CourseType> list = CourseBFL.Instance.GetCourseTypeList("");

            // This is an inner join, so a course whose TypeID matches no course type is dropped.
            // Degree is fetched per course for the txtStartDate to txtEndDate range and stored as
            // text.
            var rt = from p in dt.AsEnumerable() join s in list on p.Field<int>("TypeID") equals s.TypeID select new { ID = p.Field<int>("CourseID"), CName = p.Field<string>("Name"), TypeName = s.Name, Point = p.Field<int>("Point"), Minute = p.Field<int>("Minutes"), Cost = p.Field<decimal>("Cost"), Credit = p.Field<int>("Credit"), IsCanApply = p.Field<int>("IsCanApply"), IsMustExam = p.Field<int>("IsMustExam"), State = p.Field<int>("State"), PhotoPath = p.Field<string>("PhotoPath"), LastWriteTime = p.Field<DateTime>("LastWriteTime"), Degree = SatisfactionDegreeBFL.Instance.GetSumDegreeOfCourse(p.Field<int>("CourseID").ToString(), this.txtStartDate.Value, this.txtEndDate.Value).ToString() };

            // The record count covers every joined course, not just the rows of the current page.
            this.myAspNetPager.RecordCount = rt.Count();
            this.myAspNetPager.CurrentPageIndex = pageIndex;
            this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
            if (myAspNetPager.RecordCount == 0)
                this.myAspNetPager.Visible = false;
            else
                this.myAspNetPager.Visible = true;

            // Sorting is done in memory, with Degree parsed back to int so the order is numeric.
            // For example, page 3 with PageSize 10 skips 20 rows and takes rows 21 to 30.
            this.gvCourse.DataSource = rt.ToList().OrderByDescending(x => int.Parse(x.Degree)).Skip((pageIndex - 1) * this.myAspNetPager.PageSize).Take(this.myAspNetPager.PageSize).ToList();
            this.gvCourse.DataBind();
        }
        catch (Exception ex)
        {
            // The user sees a message box first, and then the exception propagates.
            SMART.Web.Tool.js.MessageBox(this, "读取数据失败，已经自动刷新页面！");
            throw ex;
        }
    }

    protected void gvCourse_RowCommand(object sender, GridViewCommandEventArgs e)
    {
    }

    protected void gvCourse_RowDataBound(object sender, GridViewRowEventArgs e)
    {
    }

    protected void AspNetPager1_PageChanging(Object src, PageChangingEventArgs e)
    {
        // Stored before rebinding so BindData slices out the requested page.
        pageIndex = e.NewPageIndex;
        this.BindData();
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        this.BindData();
    }
}
