using System.Web;
using System.Web.UI;

/// <summary>Sends a file to the browser as a download.</summary>
public class DownLoadFileLib
{
    /// <summary>Streams the file at path as an attachment named downloadName and ends the response.</summary>
    public void DownLoadFile(Page page, string path, string downloadName)
    {
        HttpResponse response = page.Response;
        response.Clear();
        response.ContentType = "application/octet-stream";
        response.AddHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlPathEncode(downloadName));
        response.WriteFile(path);
        response.End();
    }
}
