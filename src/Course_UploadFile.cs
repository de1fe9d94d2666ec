/*
 * Saves one uploaded file into the server directory whose virtual path is Base64-encoded in
 * Session["Path"]. The upload is refused when no file was chosen or when Common.IsServerPageType
 * matches its type.
 */
using System;
using System.IO;
using System.Web.UI.WebControls;

/// <summary>
/// 上传文件到服务器文件夹：SelectServerFile 的“上传文件”打开 ?path=1，Session["Path"] 为当前目录的 Base64。
/// </summary>
public class Course_UploadFile : LMS.PageBase
{
    protected FileUpload fileUpload;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!CheckRight("CourseSEE"))
        {
            Response.Redirect("~/Err_NoRight.aspx");
        }
    }

    protected void btnUpload_Click(object sender, EventArgs e)
    {
        if (!fileUpload.HasFile)
        {
            Js.InfoArtMsg(this, "请先选择要上传的文件！");
            return;
        }
        if (Common.IsServerPageType(fileUpload.FileName))
        {
            Js.InfoArtMsg(this, "不允许上传该类型的文件！");
            return;
        }
        string folder = Course_EditFolder.Decode(Session["Path"]);
        // Path.GetFileName keeps only the name part of what the browser sent, so the file always
        // lands directly in the chosen folder.
        fileUpload.SaveAs(Path.Combine(Server.MapPath(folder), Path.GetFileName(fileUpload.FileName)));
        Js.InfoArtMsg(this, "上传成功！", "succeed");
    }
}
