/*
 * Shows login records from the authority service, optionally narrowed to one subsystem and a date
 * range, newest first. The pager is hidden on first load, and BindData runs only on search or page
 * change. The GridView pages the full sorted list in memory, with the pager's 1-based index turned
 * into the grid's 0-based one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using LMS;
using LMS.Model;
using SMART_Authority.Model;

/// <summary>
/// 功能：系统日志
/// </summary>
public partial class SysManage_loginLog : System.Web.UI.Page
{
    AuthorityServiceClient client = new AuthorityServiceClient();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            myAspNetPager.Visible = false;
           
        }
    }
    private void BindData()
    {
        string strStart = txtStartDate.Value;
        string strEnd = txtEndDate.Value;
        string sysId = ConfigurationManager.AppSettings["SysId"];
        string strWhere = "";
        // A non-empty SysId app setting limits the records to that subsystem.
        if (sysId != "")
        {
            strWhere = strWhere + " and SubSysId = '" + sysId + "' ";
        }
        // The date range applies only when both dates are filled in; single quotes are doubled to
        // stay inside the SQL literal.
        if (strStart != "" && strEnd != "")
        {
            strWhere = strWhere + " and LoginTime >= '" + strStart.Replace("'", "''") + "' and   LoginTime <= '" + strEnd.Replace("'", "''") + "' ";
        }


        IList<LogLogin> logList = client.GetLogLoginList(strWhere);
        var query = from x in logList
                    orderby x.loginTime descending
                    select x;
        // The count is taken from the unsorted list, which holds the same records the grid shows.
        myAspNetPager.RecordCount = logList.Count;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        if (myAspNetPager.RecordCount == 0)
            myAspNetPager.Visible = false;
        else
            myAspNetPager.Visible = true;
        //前台数据实体绑定到gvLog中
        gvLog.DataSource = query.ToList();
        gvLog.DataBind();
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        this.BindData();
    }

    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        gvLog.PageIndex = e.NewPageIndex - 1;
        myAspNetPager.CurrentPageIndex = e.NewPageIndex;
        this.BindData();
    }
}
