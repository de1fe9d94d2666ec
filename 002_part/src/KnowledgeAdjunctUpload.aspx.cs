/*
 * Handles the upload of one attachment for a knowledge item. The first request is sent back to
 * this page with a new GUID in UploadID. The button click saves the posted file under
 * Upload\KnowledgeAdjunct with a timestamped name, then records it through AttachmentBFL with the
 * id and type from the query string. If the record cannot be added, the saved file is deleted.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.IO;
using LMS.BFL;
using LMS.Model;
using SMART.Web.Tool;
using System.Web.SessionState;


public partial class KnowledgeAdjunctUpload : System.Web.UI.Page
{
    /// <summary>
    /// Parsed from the query string on every load, so they are set again before each click handler
    /// runs.
    /// </summary>
    int id;
    int type;
    string strPath;



    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack && Request.QueryString["id"] == null)
        {
            js.MessageBox(this, "参数错误！");
        }
        // Convert.ToInt32 turns a missing value into 0, so an absent type parameter becomes 0.
        id = Convert.ToInt32(Request.QueryString["id"]);
        type = Convert.ToInt32(Request.QueryString["type"]);
        if (Request.QueryString["UploadID"] == null)
        {
            // Response.Redirect ends this request, so the rest of the load only runs on the
            // redirected request that carries UploadID.
            Response.Redirect("KnowledgeAdjunctUpload.aspx?id=" + id + "&type=" + type.ToString() + "&UploadID=" + Guid.NewGuid());
        }
        // Calls the client-side LoadProgressInfo half a second after the button is clicked.
        btnUpload.Attributes.Add("onclick", "window.setTimeout('LoadProgressInfo()', 500)");
    }
    protected void btnUpload_Click(object sender, EventArgs e)
    {
        int UploadSize = uploadFile.PostedFile.ContentLength;
        if (UploadSize <= 0)
        {
            js.MessageBox(this, "请先选择要上传的文件！");
            return;
        }
        if (Common.IsServerPageType(uploadFile.PostedFile.FileName))
        {
            js.MessageBox(this, "不允许上传该类型的文件！");
            return;
        }

        // The current time goes between the base name and the extension, so report.pdf becomes
        // report(yyyyMMddHHmmssfff).pdf with the time filled in. Repeat uploads of one name
        // therefore get separate files.
        string strFileName = System.IO.Path.GetFileNameWithoutExtension(uploadFile.PostedFile.FileName)
            + "(" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ")"
            + System.IO.Path.GetExtension(uploadFile.PostedFile.FileName);
        strPath = Server.MapPath("~") + "\\Upload\\KnowledgeAdjunct";
        uploadFile.PostedFile.SaveAs(strPath + "\\" + strFileName);
        Response.Write("<script>parent.pb.UploadComplete();parent.ClearTimer();</script>");

        // The stored address is relative to the site root, unlike the physical path used for
        // saving.
        string strddress = "\\Upload\\KnowledgeAdjunct" + "\\" + strFileName;
        if (!File.Exists(strPath + "\\" + strFileName))
        {
            js.MessageBox(this, "请先上传文件！");
            return;
        }

        Attachment _AttachModel = new Attachment();
        _AttachModel.KnowledgeID = id;
        _AttachModel.Type = type;
        _AttachModel.Name = strFileName;
        _AttachModel.Address = strddress;
        // Integer division stores whole kilobytes: 1536 bytes becomes 1, and anything under 1024
        // bytes becomes 0.
        _AttachModel.Size = UploadSize / 1024;
        try
        {
            AttachmentBFL.Instance.AddAttachment(_AttachModel);
            Js.InfoMsg(this, "保存成功！");
        }
        catch
        {
            Js.InfoMsg(this, "保存失败！");
            // Removes the file saved above, so no file stays on disk without a record.
            File.Delete(Server.MapPath("~") + "\\Upload\\KnowledgeAdjunct\\" + strFileName);
        }
    }
}
