/*
 * Creates or renames a folder under the server directory kept in session, picking the mode by
 * whether the query string carries "name". On the first load of a rename, Page_Load puts the
 * folder's current name in the box. btnSave_Click refuses an empty name, or a name already used by
 * a folder or a file, then either creates the folder or moves the old one to the new name.
 */
using System;
using System.IO;
using System.Text;
using System.Web.UI.WebControls;

/// <summary>
/// 服务器文件夹的新建与重命名：SelectServerFile 的“新建文件夹”打开 ?path=1（Session["Path"] 为当前目录的 Base64），
/// 文件夹行的“重命名”打开 ?name=1（Session["Path"] 为当前目录，Session["Path_ReName"] 为文件夹名的 Base64）。
/// </summary>
public class Course_EditFolder : LMS.PageBase
{
    protected TextBox txtName;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!CheckRight("CourseSEE"))
        {
            Response.Redirect("~/Err_NoRight.aspx");
        }
        if (!IsPostBack && Request.QueryString["name"] != null)
        {
            txtName.Text = Decode(Session["Path_ReName"]);
        }
    }

    /// <summary>
    /// SelectServerFile 存入会话的 Base64 文本（目录、文件夹名）；上传文件页（Course_UploadFile）也用
    /// </summary>
    internal static string Decode(object base64)
    {
        // Fails when the session value is missing (null) or is not valid Base64.
        return Encoding.UTF8.GetString(Convert.FromBase64String(base64.ToString()));
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        string name = txtName.Text.Trim();
        if (name.Length == 0)
        {
            Js.InfoArtMsg(this, "文件夹名称不能为空！");
            return;
        }
        bool rename = Request.QueryString["name"] != null;
        // On rename Session["Path"] is used as stored; on create it is Base64-decoded first.
        // Either way MapPath turns the virtual path into a physical one.
        string folder = Server.MapPath(rename ? Session["Path"].ToString() : Decode(Session["Path"]));
        string target = Path.Combine(folder, name);
        if (Directory.Exists(target) || File.Exists(target))
        {
            Js.InfoArtMsg(this, "该文件夹已存在，请另外命名！");
            return;
        }
        if (rename)
        {
            Directory.Move(Path.Combine(folder, Decode(Session["Path_ReName"])), target);
            // Stores the new name back in Base64, so another save on this page moves the folder
            // from its new name rather than the old one.
            Session["Path_ReName"] = new SMART.Web.Tool.str().EncodeBase64(name);
            Js.InfoArtMsg(this, "重命名成功！", "succeed");
        }
        else
        {
            Directory.CreateDirectory(target);
            Js.InfoArtMsg(this, "新建文件夹成功！", "succeed");
        }
    }
}
