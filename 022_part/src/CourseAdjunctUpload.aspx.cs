/*
 * Takes one uploaded course attachment, saves it under Upload\CourseAdjunct with a generated name
 * and records it as a CourseAdjunct through CourseAdjunctBFL. Page_Load makes sure the query
 * string carries both courseid and an UploadID, redirecting with a fresh Guid when UploadID is
 * absent. The upload handler checks the extension against a fixed list, writes the file to disk,
 * tells the parent frame the upload finished and then inserts the database row. If the insert
 * throws, the saved file is deleted.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using System.IO;

using LMS.BFL;
using LMS.Model;

public partial class Course_CourseAdjunctUpload : System.Web.UI.Page
{
    /// <summary>
    /// Read again from the query string on every request, postbacks included.
    /// </summary>
    private string courseid = string.Empty;
    private string strPath; //文件保存路径
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The missing-parameter message is raised only on the first request, not on postbacks.
            if (Request.QueryString["courseid"] == null)
            {
                Js.InfoMsg(this, "参数错误！");
            }
        }
        courseid = Request.QueryString["courseid"];
        // Each view of the page gets its own Guid as UploadID, added by a redirect back to this
        // same page.
        if (Request.QueryString["UploadID"] == null)
        {
            Response.Redirect("CourseAdjunctUpload.aspx?courseid=" + courseid + "&UploadID=" + Guid.NewGuid());
        }

        //使用对话框上传文件 
        btnUpload.Attributes.Add("onclick", "window.setTimeout('LoadProgressInfo()', 500)");


    }
    protected void btnUpload_Click(object sender, EventArgs e)
    {
        // A length of zero or less means no file was chosen.
        if (uploadFile.PostedFile.ContentLength <= 0)
        {
            Js.InfoMsg(this, "请先选择要上传的文件！");
            return;
        }
        //获取上传的文件类型
        string extention = Path.GetExtension(uploadFile.PostedFile.FileName).ToLower();
        // Set to 1 when the lowercased extension matches one of the accepted types below.
        int t = 0;
        if (extention == ".mp3")
        {
            t = 1;
        }
        if (extention == ".wma")
        {
            t = 1;
        }
        if (extention == ".wmv")
        {
            t = 1;
        }
        if (extention == ".swf")
        {
            t = 1;
        }
        if (extention == ".flv")
        {
            t = 1;
        }
        if (extention == ".txt")
        {
            t = 1;
        }
        if (extention == ".pdf")
        {
            t = 1;
        }
        if (extention == ".mht")
        {
            t = 1;
        }

        if (t == 0)
        {
            // The dot is dropped for display, so ".exe" is shown as "exe".
            Js.InfoMsg(this, "不支持文件类型为" + extention.Replace(".", "").TrimStart() + "！");
            return;
        }

        // Course 42 gives "K000042" followed by a 17-digit timestamp from year down to
        // milliseconds; int.Parse throws if courseid is not numeric.
        string fileName = "K" + int.Parse(courseid).ToString("000000") + DateTime.Now.ToString("yyyyMMddHHmmssfff");
        string fileName2 = fileName + extention;

        strPath = Server.MapPath("~") + "\\Upload\\CourseAdjunct";

        uploadFile.PostedFile.SaveAs(strPath + "\\" + fileName + extention);
        // The parent frame is notified before the existence check and the database insert run.
        Response.Write("<script>parent.pb.UploadComplete();parent.ClearTimer();</script>");

        // Rebuilds the saved path to confirm the file is on disk.
        string name = Server.MapPath("~") + "\\Upload\\CourseAdjunct\\" + fileName2;
        if (File.Exists(name) == false)
        {
            Js.InfoMsg(this, "请先上传文件！");
            return;
        }
        string fileDescription;
        // A blank description falls back to the client file name without its extension.
        if (txtAdjunctDescription.Text.Trim()== "")
        {
            fileDescription = Path.GetFileNameWithoutExtension(uploadFile.PostedFile.FileName);
        }
        else
        {
            fileDescription = txtAdjunctDescription.Text.Trim();
        }
        // Taken from the original name, so the suffix keeps its original casing, unlike extention.
        int index = uploadFile.PostedFile.FileName.LastIndexOf(".");         //返回最后一个"."出现的位置
        string ex = uploadFile.PostedFile.FileName.Substring(index);       //获取后缀名

        CourseAdjunct slide = new CourseAdjunct();

        slide.CourseID = int.Parse(Request.QueryString["courseid"]);
        slide.Sort = 1;
        slide.FileType = ex.Replace(".", "").Trim();
        slide.FileName = fileDescription;
        slide.FilePath = fileName2;
        slide.FIleSize = uploadFile.PostedFile.ContentLength.ToString();

        slide.LastWriteTime = DateTime.Now;
        try
        {
            CourseAdjunctBFL.Instance.AddCourseAdjunct(slide);
            Js.InfoMsg(this, "保存成功！");
            // On success the parent dialog is closed.
            Js.RegisterStartupScript(this, "parent.art.dialog.close();");
        }
        catch
        {
            Js.InfoMsg(this, "保存失败！");
            // Removes the saved file so no file is left on disk without a matching row.
            File.Delete(Server.MapPath("~") + "\\Upload\\CourseAdjunct\\" + fileName2);
        }
    }
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        // Goes back to the attachment list of the same course.
        Response.Redirect("CourseAdjunctLFRM.aspx?id=" + Request.QueryString["courseid"].ToString());
    }
}
