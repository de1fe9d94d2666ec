/*
 * Lists a user's training plans for one post, five per page, each with its plan type name.
 * BindData needs both UserID and PostID. It joins the plan rows with all plan types and sets up
 * the pager and grid paging. PageChanging stores the new page and rebinds. Row binding adds hover
 * colouring and a description tooltip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LMS.BFL;
using SMART.Web.Tool;
using LMS.Model;

public partial class UserControls_PersonalPlan : System.Web.UI.UserControl
{
    private string userID;
    /// <summary>
    /// 人员编号
    /// </summary>
    public string UserID
    {
        get { return userID; }
        set
        {
            userID = value;
        }
    }
    private string postID;
    /// <summary>
    /// 岗位编号
    /// </summary>
    public string PostID
    {
        get { return postID; }
        set { postID = value; }
    }
    /// <summary>
    /// 1-based page number; it is 1 on each request until PageChanging sets it, just before it
    /// rebinds.
    /// </summary>
    private int pageIndex = 1;
    /// <summary>
    /// 页面加载
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }
    /// <summary>
    /// 绑定数据
    /// </summary>
    public void BindData()
    {
        if (string.IsNullOrEmpty(postID) || string.IsNullOrEmpty(userID))
        {
            return;
        }
        DataTable dt = PlanBFL.Instance.GetPlanOfUser(this.userID, this.postID).Tables[0];
        IList<PlanType> dt2 = PlanTypeBFL.Instance.GetPlanTypeList("");
        // An inner join on TypeID: a plan whose TypeID matches no plan type is left out, and one
        // that matches several appears once per match. Field<int> and Field<DateTime> throw on
        // DBNull, so these columns must hold values.
        var query = from c in dt.AsEnumerable()
                    join p in dt2
                      on c.Field<int>("TypeID") equals p.TypeID
                    select new
                    {
                        PlanID = c.Field<int>("PlanID"),
                        PlanName =c.Field<string>("PlanName"),
                        TypeName =p.Name,
                        Descrip = c.Field<string>("Descrip"),
                        BeginTime = c.Field<DateTime>("BeginTime"),
                        EndTime = c.Field<DateTime>("EndTime")
                    };
        // The grid pages from 0 and the pager from 1. Both use a page size of 5, so 12 records
        // give pages 1 to 3, with 2 rows on the last.
        gvTrainingPlan.PageIndex = pageIndex - 1;
        myAspNetPager.PageSize = 5;
        myAspNetPager.RecordCount = dt.Rows.Count;
        myAspNetPager.CurrentPageIndex = pageIndex;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        gvTrainingPlan.PageSize = 5;
        gvTrainingPlan.DataSource = query.ToList();
        gvTrainingPlan.DataBind();
    }
    protected void AspNetPager1_PageChanging(Object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        gvTrainingPlan.PageIndex = e.NewPageIndex - 1;
        pageIndex = e.NewPageIndex;
        BindData();
    }
    protected void gvTrainingPlan_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            
            if (e.Row.Cells.Count > 0)
            {
                // Each CRLF in the label text becomes </br> before escaping, so the tip shows line
                // breaks.
                string str = (e.Row.FindControl("lblDescrip") as Label).Text.Replace("\r\n", "</br>");
                e.Row.Cells[1].Attributes["onmouseover"] = "javascript:showtip('" + EscapeScriptString(str) + "')";
                e.Row.Cells[1].Attributes["onmouseout"] = "javascript:hidetip()";
            }
        }
    }
    private static string EscapeScriptString(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return string.Empty;
        }
        // Backslashes are doubled first, so the ones added for quotes and line endings stay
        // single. U+2028 and U+2029 are escaped because JavaScript can treat them as line
        // terminators inside a string literal.
        return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"")
                    .Replace("\r", "\\r").Replace("\n", "\\n")
                    .Replace("\u2028", "\\u2028").Replace("\u2029", "\\u2029");
    }
}
