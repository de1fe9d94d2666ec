/*
 * Shows the operation log for a date range, joined with user names from the authority service and
 * paged in memory. Nothing is bound on first load; BindData runs only on search or page change,
 * rebuilding the filter from the two date boxes each time. The page-change handler sets both the
 * GridView and the pager index before rebinding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LMS.BFL;
using LMS.Model;
using SMART.Web.Tool;
using SMART_Authority.Model;

public partial class SysManage_LogOperate : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    private void BindData()
    {
        string strWhere = "";

        // With only a start date the filter is open-ended; with only an end date no date filter is
        // added at all. Single quotes are doubled so the text stays inside the SQL string literal.
        if (txtSTime.Value.Trim() != "" && txtETime.Value.Trim() == "")
        {
            strWhere = strWhere + " and OperateDateTime >= '" + txtSTime.Value.Trim().Replace("'", "''") + "'";
            
        }

        if (txtSTime.Value.Trim() != "" && txtETime.Value.Trim() != "")
        {
            // A start time not earlier than the end time shows a message and returns without
            // rebinding, so the grid keeps its previous rows.
            if (DateTime.Parse(txtSTime.Value.Trim()) >= DateTime.Parse(txtETime.Value.Trim()))
            {
                Js.InfoMsg(this, "查询截止时间不能小于或等于开始时间!");
                return;
            }
        
            strWhere = strWhere + " and OperateDateTime >= '" + txtSTime.Value.Trim().Replace("'", "''") + "' and OperateDateTime <= '" + txtETime.Value.Trim().Replace("'", "''") + "'";
        }

        IList<LogOperate> logOperates = LogOperateBFL.Instance.GetLogOperateList(strWhere);
        AuthorityServiceClient client = new AuthorityServiceClient();
        IList<User> Users = client.GetUserByCon("", "", "");
        // Only log entries whose UserId matches a user's ID are kept, and the newest log ID comes
        // first.
        var query = from lg in logOperates
                    from u in Users
                    where u.ID.Equals(lg.UserId)
                    orderby lg.ID descending
                    select new  {lg.ID, u.UserCName, lg.UserId, lg.OperateName, lg.OperateDetail, lg.OperateDateTime, lg.ObjectName};

        myAspNetPager.RecordCount = query.ToArray().Length;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";

        if (myAspNetPager.RecordCount == 0)
            myAspNetPager.Visible = false;
        else
            myAspNetPager.Visible = true;

        gvLogOperate.DataSource = query.ToArray();
        gvLogOperate.DataBind();
    }




    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
       
        // The pager counts from 1 and the GridView from 0; the GridView then pages the full result
        // array itself.
        gvLogOperate.PageIndex = e.NewPageIndex - 1;
        myAspNetPager.CurrentPageIndex = e.NewPageIndex;
        BindData();
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        this.BindData();
    }
    protected void gvLogOperate_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {

            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#BED4E9'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
        }
    }
}
