/*
 * Shows one user's abilities in a paged grid with hover tooltips. Page_Load binds only on the
 * first request; the pager's PageChanging handler stores the new 1-based page and rebinds. Each
 * data row gets a tooltip built from its description label, HTML-encoded and then escaped for a
 * single-quoted script string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LMS.BFL;

public partial class UserControls_PersonalAbility : System.Web.UI.UserControl
{
    private string userID;
    /// <summary>
    /// 人员编号
    /// </summary>
    public string UserID
    {
        get { return userID; }
        set { userID = value; }
    }
    /// <summary>
    /// 1-based, like the pager; not kept across requests, so it is 1 unless PageChanging set it
    /// earlier in the same request.
    /// </summary>
    private int pageIndex = 1;
    /// <summary>
    ///  页面加载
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
        if (string.IsNullOrEmpty(userID))
        {
            return;
        }

        DataSet dt = AbilityBFL.Instance.AbilityName(this.userID);
        gvLicense.DataSource = dt;
        gvLicense.DataBind();



        // The grid counts pages from 0 and the pager from 1, e.g. pager page 3 maps to PageIndex
        // 2.
        gvLicense.PageIndex = pageIndex - 1;
        myAspNetPager.RecordCount = dt.Tables[0].Rows.Count;
        myAspNetPager.CurrentPageIndex = pageIndex;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";

        gvLicense.DataSource = dt;
        gvLicense.DataBind();
    }
    protected void AspNetPager1_PageChanging(Object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        gvLicense.PageIndex = e.NewPageIndex - 1;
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
                // Encoding runs first so that the </br> tags put in for each CRLF are not encoded
                // themselves.
                string str = HttpUtility.HtmlEncode((e.Row.FindControl("lblDescrip") as Label).Text).Replace("\r\n", "</br>");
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
        // Backslashes are doubled first; done later, the backslashes added for quotes and line
        // breaks would be doubled too, e.g. it's becomes it\'s.
        return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"")
                    .Replace("\r", "\\r").Replace("\n", "\\n")
                    .Replace("\u2028", "\\u2028").Replace("\u2029", "\\u2029");
    }
}
