/*
 * Browses server files under "../serverfiles/course" for users who hold the "CourseSEE" right. The
 * current relative folder is kept in lblCurrentPath, and each handler reads it back on postback.
 * BindFolderFiles lists that folder and gives folders a Length of -1, a marker the row handlers
 * read back to tell folders from files. Row commands open a folder, pass a folder to
 * EditFolder.aspx through session, or copy a file into Upload/CourseAdjunct and record it as an
 * attachment of the "courseid" course. Buttons move up a level, search, upload, add folders,
 * delete the checked items, and download one file or a zip of several.
 */
using System;
using System.Data;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Data.SqlClient;
using LMS.BFL;
using LMS.Model;
using LMS;
using SMART.Web.Tool;

public partial class Course_SelectServerFile : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The right is checked on every request, postbacks included, before anything is bound.
        if (!base.CheckRight("CourseSEE"))
            Response.Redirect("~/Err_NoRight.aspx");
        if (!IsPostBack)
        {
            string strCourseFolder = "../serverfiles/course";
            this.BindFolderFiles(strCourseFolder);
        }
    }
    /// <summary>
    /// 绑定方法
    /// </summary>
    private void BindFolderFiles(string strFolder)
    {
        // The label keeps the unmapped relative path, so later handlers can pass it to MapPath
        // again.
        this.lblCurrentPath.Text = strFolder;
        strFolder = Server.MapPath(strFolder);
        DirectoryInfo directory = new DirectoryInfo(strFolder);
        DirectoryInfo[] directories = directory.GetDirectories();
        FileInfo[] files = directory.GetFiles();
        // Folders come first, newest first, followed by files, newest first. Union keeps that
        // order and drops only equal anonymous values, and a folder never equals a file because a
        // folder's Length of -1 differs from any file length.
        var a = (from d in directories.OrderByDescending(d => d.LastWriteTime)
                 select new { Name = d.Name, Length = long.Parse("-1"), FullName = d.FullName, Extension = d.Extension, LastWriteTime = d.LastWriteTime })
                 .Union(
                from f in files.OrderByDescending(f => f.LastWriteTime)
                select new { Name = f.Name, Length = f.Length, FullName = f.FullName, Extension = f.Extension, LastWriteTime = f.LastWriteTime });

        // ToList runs the query once, so the grid binds a fixed list.
        this.gvContentInfo.DataSource = a.ToList();
        this.gvContentInfo.DataBind();
    }
    /// <summary>
    /// 搜索
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // An empty or all-space search box just lists the current folder again.
        if (this.txtTitle.Text.Trim().Length == 0)
        {
            this.BindFolderFiles(this.lblCurrentPath.Text);
            return;
        }
        DirectoryInfo directory = new DirectoryInfo(Server.MapPath(this.lblCurrentPath.Text));
        //递归遍历所欲查找目录下复合条件的所有子文件  
        FileInfo[] files = directory.GetFiles("*.*", SearchOption.AllDirectories);
        // Contains is case-sensitive and uses the untrimmed text, so "Intro" does not match
        // "intro.pdf".
        var query = from n in files where n.Name.Contains(txtTitle.Text) select n;
        this.gvContentInfo.DataSource = query;
        this.gvContentInfo.DataBind();
    }
    protected void gvContentInfo_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // The clicked control's naming container is its grid row, and that row's hidden length
        // label tells whether the row is a folder.
        Control ctl = e.CommandSource as Control;
        GridViewRow gvRow = (GridViewRow)ctl.NamingContainer;
        Label lblLength = (Label)gvRow.FindControl("lblHideLength");
        // The command argument becomes the new relative folder, and BindFolderFiles stores it in
        // lblCurrentPath.
        if (e.CommandName.ToLower() == "select" && lblLength.Text == "-1")
        {
            //点击表示文件夹进行查看
            this.BindFolderFiles(e.CommandArgument.ToString());
        }
        if (e.CommandName.ToLower() == "rename" && lblLength.Text == "-1")
        {
            // The folder argument goes into Session["Path_ReName"] after EncodeBase64, but the
            // current folder goes into Session["Path"] as plain text, unlike the add-folder and
            // upload buttons; EditFolder.aspx is opened with name=1.
            SMART.Web.Tool.str tmpStr = new SMART.Web.Tool.str();
            string tmp = tmpStr.EncodeBase64(e.CommandArgument.ToString().Trim());
            this.Session["Path_ReName"] = tmp;
            this.Session["Path"] = this.lblCurrentPath.Text;

            string url = "EditFolder.aspx?name=1";
            Js.OpenWindowString(this, url, "");
        }
        // Only file rows can be linked to a course.
        if (e.CommandName.ToLower() == "linktocourse" && lblLength.Text != "-1")
        {
            SMART.Web.Tool.str tmpStr = new SMART.Web.Tool.str();
            string str_extension = Path.GetExtension(e.CommandArgument.ToString()).ToLower();
            int cf = 0;
            // Eight extensions are accepted: .mp3, .wma, .wmv, .swf, .flv, .txt, .pdf and .mht.
            // The extension is lower-cased first, so ".PDF" also passes.
            switch (str_extension)
            {
                case ".mp3":
                    cf = 1;
                    break;
                case ".wma":
                    cf = 1;
                    break;
                case ".wmv":
                    cf = 1;
                    break;
                case ".swf":
                    cf = 1;
                    break;
                case ".flv":
                    cf = 1;
                    break;
                case ".txt":
                    cf = 1;
                    break;
                case ".pdf":
                    cf = 1;
                    break;
                case ".mht":
                    cf = 1;
                    break;
            }
            if (cf == 0)
            {
                Js.InfoArtMsg(this, "课件不支持文件类型为" + str_extension.Replace(".", "").TrimStart(new char[] { }) + "！");
                return;
            }

            // The new name is "K", the course ID padded to six digits, then a 17-digit timestamp
            // down to milliseconds; course 42 gives a name that starts with "K000042".
            string m_strANewfileName = "K" + int.Parse(Request.QueryString["courseid"]).ToString("000000") + System.DateTime.Now.ToString("yyyyMMddHHmmssfff");
            string m_strJustNewfileName = m_strANewfileName + str_extension;

            string fullFilePath = Server.MapPath("~") + "\\Upload\\CourseAdjunct"; //文件名称带路径

            try
            {
                // Overwrite is false, so a name clash throws. The copy runs before the record is
                // added, and an exception from either step leads to the failure message.
                File.Copy(Server.MapPath(e.CommandArgument.ToString()), fullFilePath + "\\" + m_strANewfileName + str_extension, false);
                CourseAdjunct adjunct = new CourseAdjunct();
                adjunct.CourseID = int.Parse(Request.QueryString["courseid"]);
                adjunct.Sort = 1;
                adjunct.FileType = str_extension.Replace(".", "").Trim();
                // FileName keeps the original file name, while FilePath holds only the new name
                // inside Upload/CourseAdjunct; the size is read from the source file.
                adjunct.FileName = tmpStr.GetSimpleFileName(e.CommandArgument.ToString());
                adjunct.FilePath = m_strJustNewfileName;
                adjunct.FIleSize = (new FileInfo(Server.MapPath(e.CommandArgument.ToString())).Length).ToString();
                adjunct.LastWriteTime = DateTime.Now;
                CourseAdjunctBFL.Instance.AddCourseAdjunct(adjunct);
                Js.InfoArtMsg(this, "设置成功！", "succeed");
                LinkButton lbtn = (LinkButton)gvRow.FindControl("lbtnLinktocourse");
                lbtn.Enabled = false;
            }
            catch
            {
                // Every exception ends here, whatever its type.
                Js.InfoArtMsg(this, "设置失败！");
            }
            
        }
    }
    /// <summary>
    /// 下载文件
    /// </summary>
    private void DownLoadFile(string path, string fileName)
    {
        // The whole file is read into one buffer before any of it is sent.
        FileInfo DownloadFile = new FileInfo(path);
        FileStream fs = DownloadFile.OpenRead();
        byte[] bytes = new byte[(int)fs.Length];
        fs.Read(bytes, 0, bytes.Length);
        fs.Close();
        Response.Buffer = true;
        Response.Clear();
        Response.AddHeader("Content-Disposition", "attachment;filename=" + this.Context.Server.UrlPathEncode(fileName));
        Response.BinaryWrite(bytes);
        Response.Flush();
        // Response.End stops the request by throwing ThreadAbortException, so caller code after
        // this call does not run, but a caller's finally block still does.
        Response.End();
    }
    /// <summary>
    /// 获取相对路径
    /// </summary>
    public string GetPath(string str)
    {
        // Takes what GetLastStr returns for the mapped serverfiles base, turns backslashes into
        // slashes, collapses doubled slashes and prefixes "../serverfiles/".
        string strbase = Server.MapPath("../serverfiles") + Path.DirectorySeparatorChar;
        return "../serverfiles/" + StringHelper.GetLastStr(str, strbase).Replace("\\", "/").Replace("//", "/");
    }

    protected void gvContentInfo_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The row's old background goes into the page-global variable c and is restored on
            // mouseout.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#BED4E9'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            Label lblLength = (Label)e.Row.FindControl("lblLength");
            Label lblHideLength = (Label)e.Row.FindControl("lblHideLength");
            Image img = (Image)e.Row.FindControl("imgType");

            // Folder rows hide the link-to-course button, get a folder icon and show a blank
            // length; file rows hide the rename button instead.
            if (lblLength.Text == "-1")
            {
                LinkButton lbtn = (LinkButton)e.Row.FindControl("lbtnLinktocourse");
                lbtn.Visible = false;
                img.ImageUrl = "../images/folder.gif";
                lblLength.Text = "";
            }
            else
            {
                LinkButton lbtn = (LinkButton)e.Row.FindControl("lbtnReName");
                lbtn.Visible = false;
                img.ImageUrl = "../images/file.gif";
            }
        }
    }
    /// <summary>
    /// 返回事件
    /// </summary>
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        string returnpath = lblCurrentPath.Text.Replace("//", "/");
        // The root test ignores case and accepts the path with or without a trailing slash.
        if (returnpath.ToLower() == "../serverfiles/course/" || returnpath.ToLower() == "../serverfiles/course")
        {
            Js.InfoArtMsg(this, "已经到达根目录！");
            return;
        }
        string str_LastStr = StringHelper.GetLastStr(returnpath.TrimEnd(new char[] { '/' }), "/");
        string path1 = returnpath;
        if (str_LastStr.Length > 0)
            path1 = returnpath.Substring(0, returnpath.TrimEnd(new char[] { '/' }).LastIndexOf('/') + 1);
        this.BindFolderFiles(path1.Replace("//", "/"));
    }
    protected void btnAddFolder_Click(object sender, EventArgs e)
    {
        str tmpConvert = new SMART.Web.Tool.str();
        // The encoded current folder in Session["Path"] tells the EditFolder.aspx window where to
        // work.
        string tmpstr = tmpConvert.EncodeBase64(this.lblCurrentPath.Text);
        this.Session["Path"] = tmpstr;

        string url = "EditFolder.aspx?path=1";
        Js.OpenWindowString(this, url, "");
    }
    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        this.BindFolderFiles(this.lblCurrentPath.Text);
    }
    protected void btnUpload_Click(object sender, EventArgs e)
    {
        str tmpConvert = new SMART.Web.Tool.str();
        // Same session hand-off as adding a folder, this time for uploadfile.aspx.
        string tmpstr = tmpConvert.EncodeBase64(this.lblCurrentPath.Text);
        this.Session["Path"] = tmpstr;

        string url = "uploadfile.aspx?path=1";
        Js.OpenWindowString(this, url, "");
    }
    protected void btnDel_Click(object sender, EventArgs e)
    {
        // Checked rows are counted first, so nothing is deleted if none is checked.
        int i = 0;
        foreach (GridViewRow grRow in gvContentInfo.Rows)
        {
            CheckBox cbx = (CheckBox)grRow.FindControl("chkSel");
            if (cbx.Checked)
                i++;
        }
        if (i == 0)
        {
            Js.InfoArtMsg(this, "请先选择要删除的项!");
            return;
        }
        try
        {
            foreach (GridViewRow grRow in gvContentInfo.Rows)
            {
                CheckBox cbx = (CheckBox)grRow.FindControl("chkSel");
                // A file is deleted directly and a folder recursively. The loop is inside the try,
                // so one failure stops the remaining deletions, and items already removed stay
                // removed.
                if (cbx.Checked && grRow.RowType == DataControlRowType.DataRow)
                {
                    Label lblFullName = (Label)grRow.FindControl("lblFullName");
                    string strPath = lblFullName.Text;
                    string serverPath = Server.MapPath(strPath);
                    if (File.Exists(serverPath))
                        File.Delete(serverPath);
                    if (Directory.Exists(serverPath))
                        Directory.Delete(serverPath, true);
                }

            }
            Js.InfoArtMsg(this, "删除成功!", "succeed");
            this.BindFolderFiles(this.lblCurrentPath.Text);
        }
        catch
        {
            Js.InfoArtMsg(this, "删除失败!");
            this.BindFolderFiles(this.lblCurrentPath.Text);
        }
    }
    protected void btnDownLoad_Click(object sender, EventArgs e)
    {
        str tmpstr = new str();
        ArrayList al = new ArrayList();
        string strPath = string.Empty;
        // Only checked file rows are collected; folders are skipped. strPath ends up holding the
        // last path collected.
        foreach (GridViewRow grRow in gvContentInfo.Rows)
        {
            CheckBox cbx = (CheckBox)grRow.FindControl("chkSel");
            if (cbx.Checked && grRow.RowType == DataControlRowType.DataRow)
            {
                Label lblFullName = (Label)grRow.FindControl("lblFullName");
                Label lblHideLength = (Label)grRow.FindControl("lblHideLength");
                if (lblHideLength.Text != "-1")
                {
                    strPath = lblFullName.Text;
                    al.Add(strPath);
                }
            }
        }
        // The minute timestamp plus a GUID without hyphens gives each request its own temporary
        // folder.
        string strDate = System.DateTime.Now.ToString("yyyyMMddHHmm") + Guid.NewGuid().ToString("N");
        if (al.Count == 0)
        {
            Js.InfoArtMsg(this, "请先勾选您要导出的文件！");
            return;
        }
        else if (al.Count == 1)
        {
            // With a single file, strPath is that file, and it is sent as it is.
            DownLoadFile(Server.MapPath(strPath), tmpstr.GetFileName(strPath));
            return;
        }
        else if (al.Count > 1)
        {
            string serverPath = Server.MapPath("../reportmodel/tempzipfolder");
            string strRootDir = serverPath + "\\" + strDate;
            Directory.CreateDirectory(strRootDir);
            for (int i = 0; i < al.Count; i++)
            {
                // Files missing on disk are skipped. Copies overwrite, so two files with the same
                // name from different folders leave only the later one.
                if (File.Exists(Server.MapPath(al[i].ToString())))
                    File.Copy(Server.MapPath(al[i].ToString()), strRootDir + "\\" + tmpstr.GetFileName(al[i].ToString()), true);
            }
            string strzipName = "DMSZipFile" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".zip";
            string strzipPath = Server.MapPath("../reportmodel/tempdownfile") + "\\" + strzipName;
            if (Directory.Exists(strRootDir))
            {
                ICSharpCode.SharpZipLib.Zip.FastZip fastZip = new ICSharpCode.SharpZipLib.Zip.FastZip();
                // Zips the whole temporary folder recursively with an empty file filter, then
                // removes the folder.
                fastZip.CreateZip(strzipPath, strRootDir, true, "");
                Directory.Delete(strRootDir, true);
            }
            try
            {
                DownLoadFile(strzipPath, tmpstr.GetFileName(strzipPath));
            }
            finally
            {
                // This runs even though Response.End in DownLoadFile aborts the request, so the
                // zip is removed once it has been sent.
                File.Delete(strzipPath);
            }
        }

    }
    protected void btnRoot_Click(object sender, EventArgs e)
    {
        this.BindFolderFiles("../serverfiles/course");
    }
    protected void btnSetToCourse_Click(object sender, EventArgs e)
    {

    }
}
