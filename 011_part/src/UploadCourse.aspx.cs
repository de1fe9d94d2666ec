/*
 * Receives one file posted in the "FileData" field, stores it under Upload/CourseAdjunct and
 * records it as an attachment of the course named by the "courseid" query value. The reply body is
 * "1" on success and "0" when no file arrives or Common.IsServerPageType rejects the name. The
 * file is written before the database row, so SaveData deletes it again if adding the row throws.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using LMS.Model;
using LMS.BFL;

public partial class js_JQueryUpload_UploadCourse : System.Web.UI.Page
{
    SMART.Web.Tool.str str = new SMART.Web.Tool.str();
    protected void Page_Load(object sender, EventArgs e)
    {
        HttpPostedFile postedFile = Request.Files["FileData"];
        string fileFolder = Server.MapPath("~/Upload/CourseAdjunct/");//取文件要上传到服务器上的相对路径
        if (postedFile != null)
        {
            if (!Directory.Exists(fileFolder))//取得文件所在目录
            {
                Directory.CreateDirectory(fileFolder);
            }
            // The check runs on the client's file name before anything is written, so a rejected
            // upload leaves no file behind.
            if (Common.IsServerPageType(postedFile.FileName))
            {
                Response.Write("0");
                return;
            }
            // A new GUID becomes the stored name, which keeps uploads with the same original name
            // from overwriting each other; only the type from str.GetFileType is carried over.
            string newfilename = Guid.NewGuid().ToString();
            string strNewFileName = newfilename + "." + str.GetFileType(postedFile.FileName);
            postedFile.SaveAs(fileFolder + strNewFileName);
            // A missing courseid makes ToString throw, and this happens after SaveAs, so the file
            // is already on disk.
            SaveData(Request.QueryString["courseid"].ToString(), str.GetFileType(postedFile.FileName), postedFile.FileName, strNewFileName, postedFile.ContentLength.ToString());
            Response.Write("1");
        }
        else Response.Write("0");
    }
    private void SaveData(string strCourseId,string strFileType,string strFileName,string strNewFileName, string strFileSize)
    {
        CourseAdjunct ca = new CourseAdjunct();
        ca.CourseID = int.Parse(strCourseId);
        ca.Sort = 1;
        ca.FileType = strFileType;
        ca.FileName = strFileName;
        ca.FilePath = strNewFileName;
        ca.FIleSize = strFileSize;
        ca.LastWriteTime = DateTime.Now;
        try
        {
            CourseAdjunctBFL.Instance.AddCourseAdjunct(ca);
        }
        catch (Exception ex)
        {
            // The path is rebuilt from the site root and must match fileFolder in Page_Load, or
            // the cleanup misses the saved file.
            File.Delete(Server.MapPath("~") + "\\Upload\\CourseAdjunct\\" + strNewFileName);
            throw ex; 
        }
    }
}
