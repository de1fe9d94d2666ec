/*
 * Accepts a SCORM package as a zip or rar file, saves it under a GUID name in the folder named by
 * the "folder" request value, and reads a course id and a target folder name from the "courseid"
 * query value around "$FolderName=". Folder names that resolve outside scormfiles are refused with
 * "0". Otherwise SaveData inserts the attachment record first, because its returned id is needed
 * later. It then extracts the archive into scormfiles/<folder> and hands the SCOs listed in
 * imsmanifest.xml to SCO_LMS under that course and attachment. Exceptions from these steps
 * propagate after the record has been inserted.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using LMS.Model;
using LMS.BFL;
using SCORMLib;
using SCORMLib.Model;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;

public partial class js_JQueryUpload_UploadSCORM : System.Web.UI.Page
{
    SMART.Web.Tool.str str = new SMART.Web.Tool.str();
    protected void Page_Load(object sender, EventArgs e)
    {
        HttpPostedFile postedFile = Request.Files["FileData"];
        // The target folder comes straight from the "folder" request value, mapped relative to
        // this page.
        string fileFolder = Server.MapPath(Request["folder"] + "\\");//取文件要上传到服务器上的相对路径
        if (postedFile != null)
        {
            string fileType = str.GetFileType(postedFile.FileName).ToLower();
            // The type is lower-cased first, so "ZIP" and "Rar" pass as well; every other type
            // gets "0" before anything is saved.
            if (fileType != "zip" && fileType != "rar")
            {
                Response.Write("0");
                return;
            }
            if (!Directory.Exists(fileFolder))//取得文件所在目录
            {
                Directory.CreateDirectory(fileFolder);
            }
            string newfilename = Guid.NewGuid().ToString();
            string strNewFileName = newfilename + "." + str.GetFileType(postedFile.FileName);
            postedFile.SaveAs(fileFolder + strNewFileName);
            string CourseId = StringHelper.GetFirstStr(Request.QueryString["courseid"].ToString(), "$FolderName=");
            string FilePath = StringHelper.GetLastStr(Request.QueryString["courseid"].ToString(), "$FolderName=");
            // The trailing separator on scormRoot keeps a sibling such as "scormfilesX" from
            // passing the prefix test below.
            string scormRoot = Path.GetFullPath(Server.MapPath("scormfiles") + "/");
            // Backslashes are turned into slashes and the path is resolved before comparing. For
            // example, "pkg1" gives scormRoot + "pkg1/" and passes, while "..\x" resolves beside
            // scormfiles and is refused. This check runs after the upload has already been saved.
            if (!Path.GetFullPath(scormRoot + FilePath.Replace('\\', '/') + "/").StartsWith(scormRoot, StringComparison.OrdinalIgnoreCase))
            {
                Response.Write("0");
                return;
            }
            SaveData(CourseId, str.GetFileType(postedFile.FileName), postedFile.FileName, FilePath, postedFile.ContentLength.ToString(), strNewFileName);
            Response.Write("1");
        }
        else Response.Write("0");
    }
    private void SaveData(string strCourseId, string strFileType, string strFileName, string strFilePath, string strFileSize, string strNewfilename)
    {
        CourseAdjunct ca = new CourseAdjunct();
        ca.CourseID = int.Parse(strCourseId);
        ca.Sort = 1;
        ca.FileType = strFileType;
        ca.FileName = strFileName;
        ca.FilePath = strFilePath;
        ca.FIleSize = strFileSize;
        ca.LastWriteTime = DateTime.Now;
        try
        {
            // The new attachment id is taken here because ReadSCO ties every SCO row to it.
            // Extraction happens only after the insert succeeds.
            int intAdjunctId = CourseAdjunctBFL.Instance.AddCourseAdjunctReturnID(ca);
            UnZip(strNewfilename, strFilePath);
            ReadSCO(strFilePath, strCourseId, intAdjunctId.ToString());
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
    private void UnZip(string strFileName, string strFolder)
    {
        try
        {
            // The type is taken from the stored GUID name, which keeps the uploaded extension, so
            // it matches the check made in Page_Load.
            if (str.GetFileType(strFileName).ToLower() == "rar")
            {
                // Without WinRAR the method returns without extracting, yet SaveData still goes on
                // to ReadSCO.
                if (!clsWinrar.Exists()) return;//判断服务器上是否安装了winRAR
                clsWinrar rr = new clsWinrar();
                // The call receives the scormfiles target folder, the TempSCORMFile folder and the
                // archive name.
                rr.unCompressRAR(Server.MapPath("scormfiles") + "\\" + strFolder, Server.MapPath("TempSCORMFile") + "\\", strFileName);//解压文件
            }
            else if (str.GetFileType(strFileName).ToLower() == "zip")
            {
                FastZip fzip = new FastZip();
                // The archive is read from TempSCORMFile under its stored name and extracted into
                // scormfiles/<folder>, with an empty file filter.
                fzip.ExtractZip(Server.MapPath("TempSCORMFile") + "\\" + strFileName, Server.MapPath("scormfiles") + "\\" + strFolder, "");
            }
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
    private void ReadSCO(string strFolder, string strCourseId, string strAdjunctId)
    {
        //读取清单文件
        string strFilePath = Server.MapPath("scormfiles") + "\\" + strFolder + "\\imsmanifest.xml";
        if (strFilePath != "")
        {
            try
            {
                IList<SCOData> iList = SCO_Manifest.ReadManifestXML(strFilePath);
                // SCOs are stored only when the manifest yields at least one entry; an empty list
                // adds nothing and still counts as success.
                if (iList.Count > 0)
                {
                    SCO_LMS.AddSCOData(strCourseId, strAdjunctId, iList);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
