/*
 * Hosts the Xaml1 control for a course and shows the course id from the courseid query value. On
 * every load, including postbacks, the UploadServiceCFG app setting is appended to the control's
 * InitParameters. The return button goes back to the attachment list for the same course.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Course_SilverligntAdjunct : System.Web.UI.Page
{
    /// <summary>
    /// 返回按钮
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        // courseid must be present in the query, or ToString throws. The same id selects the
        // course whose attachment list is opened.
        Response.Redirect("CourseAdjunctLFRM.aspx?id=" + Request.QueryString["courseid"].ToString());
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // The setting is appended as a ",UploadServiceCFG=value" pair, after whatever
        // InitParameters already holds.
        Xaml1.InitParameters += ",UploadServiceCFG=" + System.Configuration.ConfigurationSettings.AppSettings["UploadServiceCFG"];
        txtCourseID.Text = Request.QueryString["courseid"].ToString();
    }
}
