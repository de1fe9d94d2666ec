/*
 * Offers upload routes for the course in query value "courseid": a single-file dialog, a
 * multi-file page, a server-file picker, or a return to the attachment list. Page_Load copies the
 * ID into a field and a hidden field on every request, so the click handlers can read it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.Model;
using LMS.BFL;

public partial class Course_SelectUpload : System.Web.UI.Page
{
    string courseid = string.Empty;
    protected void Page_Load(object sender, EventArgs e)
    {
            if (Request.QueryString["courseid"] != null)
            {
                courseid = Request.QueryString["courseid"];
                hideCourseId.Value = Request.QueryString["courseid"];
            }
    }

    protected void btnOneAdjunct_Click(object sender, EventArgs e)
    {
        // Each click gets a fresh GUID UploadID. The course ID is encoded so that it stays inside
        // the single-quoted script literal passed to showSingle.
        string stringDialogFeature = "../Course/jqueryUpload.aspx?courseid=" + EncodeQueryValue(courseid) + "&UploadID=" + System.Guid.NewGuid().ToString();
        Js.RegisterStartupScript(this, "showSingle('" + stringDialogFeature + "');");
    }

    protected void btnMultiAdjunct_Click(object sender, EventArgs e)
    {
        // Unlike the dialog routes, this redirect appends courseid as-is.
        Response.Redirect("SilverligntAdjunct.aspx?courseid=" + courseid);
    }

    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("CourseAdjunctLFRM.aspx?id=" + Request.QueryString["courseid"].ToString());
    }

    protected void btnServer_Click(object sender, EventArgs e)
    {
        string stringDialogFeature = "../Course/SelectServerFile.aspx?courseid=" + EncodeQueryValue(courseid) + "&UploadID=" + System.Guid.NewGuid().ToString();
        Js.RegisterStartupScript(this, "showServer('" + stringDialogFeature + "');");
    }

    /// <summary>
    /// Null becomes an empty string before URL encoding, and any apostrophe left in the result is
    /// replaced with %27.
    /// </summary>
    private static string EncodeQueryValue(string value)
    {
        string encoded = HttpUtility.UrlEncode(value ?? string.Empty);
        return encoded.Replace("'", "%27");
    }
}
