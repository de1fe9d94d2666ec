/*
 * Shows one page of a user's answered questions in a grid, with a pager beneath it. The first
 * request binds page 1. When the pager changes page, the handler stores the new index in pageIndex
 * and rebinds, so BindData always takes the page to fetch from that field. UserID must be set by
 * the host before load.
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

public partial class UserControls_AnsweredQuestion : System.Web.UI.UserControl
{
    private int pageIndex = 1;
    private string userID;
    public string UserID
    {
        set { userID = value; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.BindData();
        }
    }

    private void BindData()
    {
        int total;
        int pageCount;

        int pageSize = 5;
        // Fetches five rows for pageIndex and returns the total through an out parameter; that
        // total drives the pager's record count and info text.
        this.gvAnsweredQuestions.DataSource = QuestionsBFL.Instance.GetAnsweredQuestions(userID, pageSize, pageIndex, out total, out pageCount);
        this.gvAnsweredQuestions.DataBind();
        myAspNetPager.RecordCount = total;
        myAspNetPager.PageSize = pageSize;
        myAspNetPager.CurrentPageIndex = pageIndex;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
    }

    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        pageIndex = e.NewPageIndex;
        this.BindData();
    }

    protected void gvCapital_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            //添加背景样式
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#BED4E9'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
        }
    }
}
