/*
 * Lists the abilities of the user named by the userID query value in a paged grid, with a hover
 * highlight and a description tooltip on each row. userID is read on every request, so BindData
 * still has it when a pager postback rebinds.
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
using Wuqi.Webdiyer;
/// <summary>
/// 个人能力列表
/// </summary>

public partial class Repoort_PersonalAbility : System.Web.UI.Page
{
    private int pageIndex=1;
   private string userID;
    protected void Page_Load(object sender, EventArgs e)
    {
        userID =Request.QueryString["userID"];
        if (!IsPostBack)
        {
            BindData();
        }
    }
    public void BindData()
    {
        if (string.IsNullOrEmpty(userID))
        {
            return;
        }
        DataSet ds = AbilityBFL.Instance.AbilityName(userID);
        gvLicense.DataSource = ds;
        gvLicense.DataBind();
      
        // The page index is applied between the two bindings, so the second bind shows the page
        // held in pageIndex. That field starts at 1 on each request and is set by
        // AspNetPager1_PageChanging.
        gvLicense.PageIndex = pageIndex - 1;
        myAspNetPager.RecordCount = ds.Tables[0].Rows.Count ;// 设置数据源总长度。
        myAspNetPager.CurrentPageIndex = pageIndex;
        this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        gvLicense.DataSource = ds;
        gvLicense.DataBind();
    }
    protected void AspNetPager1_PageChanging(Object src, PageChangingEventArgs e)
    {
        gvLicense.PageIndex = e.NewPageIndex - 1;
        pageIndex = e.NewPageIndex;
        BindData();
    }
   
    protected void gvTrainingPlan_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The row's own background color is saved in the script variable c so the mouse-out
            // handler can restore it.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            if (e.Row.Cells.Count > 0)
            {
                Label lblDescrip = (Label)e.Row.FindControl("lblDescrip");
                // The description is HTML-encoded, its line breaks become </br> tags, and the
                // result is escaped as a JavaScript string before going into the showtip call on
                // the second cell.
                string tip = HttpUtility.HtmlEncode(lblDescrip.Text).Replace("\r\n", "</br>");
                e.Row.Cells[1].Attributes["onmouseover"] = "javascript:showtip('" + HttpUtility.JavaScriptStringEncode(tip) + "')";
                e.Row.Cells[1].Attributes["onmouseout"] = "javascript:hidetip()"; 
            }
        }
    }
}
