/*
 * Shows the current user's finished plans ten per page and joins each plan row to its plan type to
 * get the type name. The page number lives only in the pageIndex field, which starts at 1 on each
 * request and is set by the pager handler before BindData. The row command opens the plan's
 * activity page in a script window marked as coming from the finished list.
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
using System.Collections.Generic;
using LMS.Model;
using LMS.BFL;
using Wuqi.Webdiyer;

/// <summary>
///功能：我的已完成学习计划
///创建时间：2009-6-29
/// </summary>
public partial class Plan_MyCompletePlan : LMS.PageBase
{
    int pageIndex = 1;
    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {
            BindData();
        }
    }

    /// <summary>
    /// 绑定已完成学习计划
    /// </summary>
    private void BindData()
    {
        int dataCount, totalpage;
        // The user id and position are passed to GetDonePlan, which fills dataCount with the total
        // number of rows used by the pager.
        DataTable dtplan = PlanBFL.Instance.GetDonePlan(this.SysAccess.UserId,this.SysAccess.Position ,10, pageIndex, out dataCount, out totalpage);
        IList<PlanType> typeList = PlanTypeBFL.Instance.GetPlanTypeList("");
        // This is an inner join, so a plan row whose TypeID matches no PlanType is left out of the
        // grid. The cast to Int32? lets the int column compare with the nullable TypeID, and
        // Field<int> throws if TypeID is DBNull.
        var list = from DataRow c in dtplan.AsEnumerable()
                   join PlanType p in typeList on (Int32?)c.Field<int>("TypeID") equals p.TypeID
                   select new
                   {
                       PlanID = c.Field<int>("PlanID"),
                       PlanName = c.Field<string>("PlanName"),
                       Name = p.Name,
                       BeginTime = c.Field<System.DateTime>("BeginTime"),
                       EndTime = c.Field<System.DateTime>("EndTime"),
                       LastWriteTime = c.Field<DateTime>("LastWriteTime")
                   };

        // The grid index is zero-based and the pager is one-based.
        this.gvMyPlan.PageIndex = pageIndex - 1;
        this.myAspNetPager.RecordCount = dataCount;
        this.myAspNetPager.CurrentPageIndex = pageIndex;
        this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + this.myAspNetPager.RecordCount + "</font> 条记录";

        this.gvMyPlan.DataSource = list;
        this.gvMyPlan.DataBind();
    }

    protected void gvMyPlan_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#BED4E9'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            // In this grid the dates render in the long year-month-day text form, so the sentinel
            // comparisons use that form in cells 2 and 3.
            if (e.Row.Cells[2].Text == "2000年1月1日")
            {
                e.Row.Cells[2].Text = "无时效性";
            }
            if (e.Row.Cells[3].Text == "2100年1月1日")
            {
                e.Row.Cells[3].Text = "无时效性";
            }
        }
    }

    protected void gvMyPlan_RowCommand(object sender, GridViewCommandEventArgs e)
    {

        //获取当前LinkButton
        Control ctl = e.CommandSource as Control;

        //得到当前GRIDVIEW的行
        GridViewRow row = ctl.NamingContainer as GridViewRow;

        //获取当前的行数
        int index = row.RowIndex;

        // The first data key of the clicked row gives the plan id.
        string planID = gvMyPlan.DataKeys[index].Value.ToString();


        if (e.CommandName.ToLower().Equals("see"))
        {
            // With from=finish, PersonalActivity hides its return button and the column that holds
            // the enter button, so the window only shows progress.
            Js.RegisterStartupScript(this, "showWindow('PersonalActivity.aspx?from=finish&Id=" + planID + "');");

        }

    }
    /// <summary>
    /// 分页
    /// </summary>
    protected void AspNetPager1_PageChanging(Object src, PageChangingEventArgs e)
    {
        gvMyPlan.PageIndex = e.NewPageIndex - 1;
        // BindData sets the grid index again from this value, so the assignment above does not
        // decide the result.
        pageIndex = e.NewPageIndex;

        this.BindData();
    }
}
