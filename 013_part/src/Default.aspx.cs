/*
 * Code-behind for a statistics page that lists users in a paged grid, filtered either by a chosen
 * department or by a typed user name. Both filters fetch users from the authority service and turn
 * the returned objects into a DataSet with ConvertToDataSet, which then feeds the grid and the
 * pager's record count. The pager's page-change handler stores the new page in pageIndex and
 * reruns the search handler, so paging reuses whichever filter the name box currently implies. Row
 * commands resolve the clicked user and their position, then emit a startup script that opens the
 * matching personal report.
 */
using System;
using System.Collections;
using System.Configuration;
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
using System.Data.OleDb;
using SMART_Authority.Model;

public partial class Repoort_GeneralStatistics : LMS.PageBase
{
    /// <summary>
    /// Shared by every handler on the page.
    /// </summary>
    AuthorityServiceClient client = new AuthorityServiceClient();
    /// <summary>
    /// One-based page number; a new page instance is built per request, so it starts at 1 unless
    /// AspNetPager1_PageChanging sets it first.
    /// </summary>
    private int pageIndex = 1;
    protected void Page_Load(object sender, EventArgs e)
    {
        // The permission check and initial binding run only on first load; postbacks skip both and
        // rely on view state.
        if (!IsPostBack)
        {
            if (!CheckRight("GeneralStatisticsSEE"))
            {
                // With the default arguments, Redirect ends the response, so InitData is not
                // reached without the right.
                Response.Redirect("~/Err_NoRight.aspx");
            }
            InitData();
            BindData();
        }
      
    }
    private void InitData()
    {
        //主业务区域代码
        IList<Organization> listDP = client.GetOrganizationListByTypeId("");
        
        DataSet ds = ConvertToDataSet(listDP);

        // Binds the department list from the id, preid and cname columns of the converted
        // organizations; ds is null when the service returns no organizations.
        Common.BindDropDownList(ddlDepartment, ds, "0", "id", "preid", "cname", -1, "");
    }

    /// <summary>
    /// Returns null for a null or empty list, so every caller has to check for null before reading
    /// Tables[0].
    /// </summary>
    public static DataSet ConvertToDataSet<T>(IList<T> list)
    {
        if (list == null || list.Count <= 0)
        {
            return null;
        }
        DataSet ds = new DataSet();
        // One column per public instance property, named after it and added when the first
        // non-null item is processed; with three items where one is null, the table gets two rows.
        // If every item is null, the table has no columns and no rows.
        DataTable dt = new DataTable(typeof(T).Name);
        DataColumn column;
        DataRow row;

        System.Reflection.PropertyInfo[] myPropertyInfo = typeof(T).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

        foreach (T t in list)
        {
            if (t == null)
            {
                continue;
            }

            row = dt.NewRow();

            var length=myPropertyInfo.Length;
            for (int it = 0, i =length; it < i; it++)
            {
                System.Reflection.PropertyInfo pi = myPropertyInfo[it];
                string name = pi.Name;

                if (dt.Columns[name] == null)
                {
                    column = new DataColumn(name);
                    dt.Columns.Add(column);
                }

                row[name] = pi.GetValue(t, null);
            }

            dt.Rows.Add(row);
        }
        ds.Tables.Add(dt);
        return ds;
    }

    protected void ddlDepartment_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindData();
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // A blank name falls back to the department listing; otherwise the search uses the name
        // only and ignores the selected department.
        string userKey = Common.ReplaceBadChar(txtUserName.Text.Trim());
        IList<User> users = null;
        if (string.IsNullOrEmpty(txtUserName.Text.Trim()))
        {
            BindData();
            return;
        }
        else
        {
            users = client.GetUserByCon("", userKey, "");
        }

        DataSet ds = ConvertToDataSet(users);
        gvUserList.PageSize = 10;
        // GridView pages are zero-based while the pager is one-based, so pageIndex 3 shows grid
        // page 2.
        gvUserList.PageIndex = pageIndex - 1;
        gvUserList.DataSource = ds;
        gvUserList.DataBind();

        // A null DataSet means no users matched, so the pager shows a count of zero.
        if (ds == null)
        {
            myAspNetPager.PageSize = 10;
            myAspNetPager.RecordCount = 0;
            myAspNetPager.CurrentPageIndex = this.pageIndex;
            myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        }
        else
        {
            this.myAspNetPager.PageSize = 10;
            this.myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
            this.myAspNetPager.CurrentPageIndex = this.pageIndex;
            this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        }
    }
    /// <summary>
    /// 根据部门选择绑定员工列表
    /// </summary>
    public void BindData()
    {
        this.gvUserList.PageSize = 10;
        // The grid is given every user of the department, and its PageIndex picks which slice of
        // ten it shows.
        this.gvUserList.PageIndex = pageIndex - 1;  //绑定综合统计

        IList<User> users = client.GetUserByCon(this.ddlDepartment.SelectedValue, "", "");

        DataSet ds = ConvertToDataSet(users);
        this.gvUserList.DataSource = ds;
        this.gvUserList.DataBind();
        this.myAspNetPager.PageSize = 10;
        if (ds != null)
        {
            myAspNetPager.RecordCount = ds.Tables[0].Rows.Count;
            myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        }
        else
        {
            myAspNetPager.RecordCount = 0;
            myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        }
        myAspNetPager.CurrentPageIndex = this.pageIndex;
    }
    protected void AspNetPager1_PageChanging(Object src, PageChangingEventArgs e)
    {
        // Setting pageIndex before calling btnSearch_Click makes that handler, or BindData when
        // the name box is empty, bind the requested page.
        this.gvUserList.PageIndex = e.NewPageIndex - 1;
        pageIndex = e.NewPageIndex;
        this.btnSearch_Click(src, e);
    }
    protected void gvUserList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Saves the row's current colour in the script variable c so that onmouseout can
            // restore it.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
        }
    }
    protected void gvUserList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string userId = String.Empty;
        try
        {
            var oControl = e.CommandSource as Control;
            // The clicked control's naming container is its GridViewRow, whose index selects the
            // user ID from DataKeys.
            var gvRow = oControl.NamingContainer as GridViewRow;
            var rowIndex = gvRow.RowIndex;
            userId = this.gvUserList.DataKeys[rowIndex].Value.ToString();
        }
        catch (Exception ex)
        {
            // Displays the exception text; execution then continues with userId still empty.
            js.MessageBox(this.Page, ex.ToString());
        }

        // The position is looked up within the organization named by the TargetOrganization app
        // setting, and its ID is passed as postID.
        var org = client.GetUserPositionName(userId, System.Configuration.ConfigurationManager.AppSettings["TargetOrganization"].ToString());
        string post = org.ID;
        //岗位ID

        if (e.CommandName.ToLower() == "trainplan")
        {
            string str = "../Repoort/PersonalPlan.aspx" + "?postID=" + post + "&userID=" + userId;
            Js.RegisterStartupScript(this, "showPlan('" + str + "');");
        }
        else if (e.CommandName.ToLower() == "courseexam")
        {
            string str = "../Repoort/PersonalCourseExam.aspx" + "?postID=" + post + "&userID=" + userId;
            Js.RegisterStartupScript(this, "showCourseExam('" + str + "');");
        }
        else if (e.CommandName.ToLower() == "aloneexam")
        {
            string str = "../Repoort/PersonalAloneExam.aspx?postID=" + post + "&userID=" + userId;
            Js.RegisterStartupScript(this, "showAloneExam('" + str + "');");
        }
        else if (e.CommandName.ToLower() == "personalknowledge")
        {
            // The knowledge and ability pages receive only userID, not postID.
            string str = "../Repoort/MyKnowledge.aspx?userID=" + userId;
            Js.RegisterStartupScript(this, "showKnowlege('" + str + "');");
        }
        else if (e.CommandName.ToLower() == "careerplan")
        {
            string str = "window.showModalDialog('../Repoort/CareerIntro.aspx?postID=" + post + "&userID=" + userId + "','','dialogWidth:950px;dialogHeight:550px;menu=no;help=no;status=no;resizeable=yes;scroll=yes;center=yes;edge=raise');";
            Js.RegisterStartupScript(this, str);
        }
        else if (e.CommandName.ToLower() == "abilityget")
        {
            string str = "window.showModalDialog('../Repoort/AbilityTrend.aspx?userID=" + userId + "','','dialogWidth:800px;dialogHeight:400px;menu=no;help=no;status=no;resizeable=yes;scroll=yes;center=yes;edge=raise');";
            Js.RegisterStartupScript(this, str);
        }
        else if (e.CommandName.ToLower() == "abilitytrend")
        {
            string str = "window.showModalDialog('../Repoort/AbilityGet.aspx?userID=" + userId + "','','dialogWidth:800px;dialogHeight:400px;menu=no;help=no;status=no;resizeable=yes;scroll=yes;center=yes;edge=raise');";
            Js.RegisterStartupScript(this, str);
        }
    }
}
