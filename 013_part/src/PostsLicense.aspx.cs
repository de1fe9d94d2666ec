/*
 * Lists the licenses returned for a user and a target post, both read from the query string.
 * Firing a license item's command opens a details popup. BindData runs only on the first load and
 * shows panel p1 when no license rows come back.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LMS.Model;
using LMS.BFL;
using SMART.Web.Tool;

public partial class Repoort_PostsLicense : System.Web.UI.Page
{
    string postID; string userID;
    protected void Page_Load(object sender, EventArgs e)
    {
        postID = Request.QueryString["postID"];  //目标岗位
        userID = Request.QueryString["userID"];
        if (!IsPostBack)
        {
            BindData();
        }
    }

    public void BindData()
    {
        // Without both query values nothing is bound and p1 keeps the visibility set in markup.
        if (string.IsNullOrEmpty(postID) || string.IsNullOrEmpty(userID))
        {
            return;
        }
        System.Data.DataTable dt = LMS.BFL.LicenseBFL.Instance.GetMyLicenseY(userID, postID).Tables[0];
        this.dlMyLicense.DataSource = dt;
        this.dlMyLicense.DataBind();
        if (dt.Rows.Count == 0)
        {
            this.p1.Visible = true;
        }
        else
        {
            this.p1.Visible = false;
        }
    }
    protected void gvMyLicense_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Adds hover colouring to data rows, saving the old colour in c so mouseout can
            // restore it.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#BED4E9'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
        }
    }
    protected void dlMyLicense_ItemCommand(object source, DataListCommandEventArgs e)
    {
        try
        {
            var oControl = e.CommandSource as Control;
            // The clicked control's naming container is the DataList item, and its index selects
            // the matching entry in DataKeys.
            var gvRow = oControl.NamingContainer as DataListItem;
            var rowIndex = gvRow.ItemIndex;
            // This is the data key of the clicked license item, and it is passed as Id in the
            // details URL.
            string tCourseID = this.dlMyLicense.DataKeys[rowIndex].ToString();

            // The command name is lowered before comparison, so "License" and "LICENSE" also
            // match.
            if (e.CommandName.ToLower().Equals("license"))//详细
            { 
                string url = string.Format("LicenseStatisticsInfo.aspx?uID={0}&sta=1&Id={1}", userID, tCourseID);

                //定义弹出页面的 JS 脚本
                string strJS = string.Format("window.open('{0}', '{1}', '{2}')", url, null, "height=200,width=400,status=yes,toolbar=no,menubar=no,location=no");
                // The popup opens from a startup script once the page reloads in the browser,
                // sized 400 wide by 200 high.
                Js.RegisterStartupScript(this, strJS);
            }
        }
        catch
        { }
    }
}
