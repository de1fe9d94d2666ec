/*
 * Shows the licences a user holds for one post and links each to its statistics page. UserID is
 * also kept in ViewState, so the item command can still build its redirect on a postback. BindData
 * needs both IDs and shows p1 only when no rows come back.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SMART.Web.Tool;
using LMS.BFL;

public partial class UserControls_PostsLicense : System.Web.UI.UserControl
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
            // An empty value leaves any ID stored earlier in ViewState in place.
            if (!string.IsNullOrEmpty(userID))
            {
                this.ViewState["UserID"] = userID;
            }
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
        if (string.IsNullOrEmpty(postID) || string.IsNullOrEmpty(userID))
        {
            return;
        }
        DataTable dt = LicenseBFL.Instance.GetMyLicenseY(this.userID, this.postID).Tables[0];
        dlMyLicense.DataSource = dt;
        dlMyLicense.DataBind();
        if (dt.Rows.Count == 0)
        {
            this.p1.Visible = true;
        }
        else
        {
            this.p1.Visible = false;
        }

    }
    protected void dlMyLicense_ItemCommand(object source, DataListCommandEventArgs e)
    {
        string id = string.Empty;
        // Any failure, such as no UserID in ViewState or a command source outside an item, is
        // caught and the click does nothing.
        try
        {
            // The row index comes from the item that holds the clicked control, and DataKeys gives
            // that row's key.
            Control c = e.CommandSource as Control;
            DataListItem d = c.NamingContainer as DataListItem;
            int index = d.ItemIndex;
            id = this.dlMyLicense.DataKeys[index].ToString();
            // ToLower makes the match case-insensitive, so "License" also redirects.
            if (e.CommandName.ToLower().Equals("license"))
            {
                Response.Redirect("~/Career/LicenseStatisticsInfo.aspx?uID=" + this.ViewState["UserID"].ToString()  + "&sta=1&Id=" + id);
            }
        }
        catch
        { }
    }
}
