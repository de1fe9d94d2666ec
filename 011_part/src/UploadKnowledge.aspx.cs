/*
 * Receives one file posted in the "FileData" field, stores it under Upload/KnowledgeAdjunct and
 * records it as an attachment of a knowledge item. The "id" query value carries both the knowledge
 * id and the attachment type, split around the "$type=" marker. Replies "1" on success and "0"
 * when no file arrives or the name is a server page type. If adding the record throws, the saved
 * file is deleted before the exception goes on.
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

public partial class js_JQueryUpload_UploadKnowledge : System.Web.UI.Page
{
    SMART.Web.Tool.str str = new SMART.Web.Tool.str();
    protected void Page_Load(object sender, EventArgs e)
    {
        HttpPostedFile postedFile = Request.Files["FileData"];
        string fileFolder = Server.MapPath("~/Upload/KnowledgeAdjunct/");//取文件要上传到服务器上的相对路径
        
        if (postedFile != null)
        {
            if (!Directory.Exists(fileFolder))//取得文件所在目录
            {
                Directory.CreateDirectory(fileFolder);
            }
            if (Common.IsServerPageType(postedFile.FileName))
            {
                Response.Write("0");
                return;
            }
            // The original base name is kept with a 17-digit timestamp, down to the millisecond,
            // in parentheses. For example, "notes.docx" becomes "notes(<timestamp>).docx". Two
            // uploads of the same name in the same millisecond get one name, and the later SaveAs
            // replaces the earlier file.
            string newfilename =Path.GetFileNameWithoutExtension(postedFile.FileName) + "(" +
                           DateTime.Now.ToString("yyyyMMddHHmmssfff") + ")" +
                           Path.GetExtension(postedFile.FileName);                                 
            postedFile.SaveAs(fileFolder + newfilename);
            string filepath = fileFolder + newfilename;
            // Returning here writes no reply at all, so the client gets an empty body rather than
            // "0" or "1".
            if (!File.Exists(filepath)) return;
            // The part before "$type=" is used as the knowledge id and the part after it as the
            // type. Both must parse as integers in SaveData.
            string id = StringHelper.GetFirstStr(Request.QueryString["id"].ToString(), "$type=");
            string type = StringHelper.GetLastStr(Request.QueryString["id"].ToString(), "$type=");
            SaveData(id, type, postedFile.FileName, newfilename, postedFile.ContentLength.ToString());
            Response.Write("1");
        }
        else Response.Write("0");
    }

    private void SaveData(string strId, string strType, string strFileName, string strNewFileName, string strFileSize)
    {
        Attachment ca = new Attachment();
        ca.KnowledgeID = int.Parse(strId);
        ca.Type = int.Parse(strType);
        ca.Name = strFileName;
        ca.Address = strNewFileName;
        // Size is kept in whole kilobytes by integer division: 1536 bytes gives 1, and anything
        // under 1024 bytes gives 0.
        ca.Size = int.Parse(strFileSize)/1024;
        try
        {
            AttachmentBFL.Instance.AddAttachment(ca);
        }
        catch (Exception ex)
        {
            File.Delete(Server.MapPath("~") + "\\Upload\\KnowledgeAdjunct\\" + strNewFileName);
            throw ex;
        }
    }
}
