/*
 * Lists the files in the folder named by the WebErrLogPath app setting in a grid, keeping those
 * written within the past year, newest first. Page_Load maps the setting to a disk path and binds
 * the table, then gvFiles_RowDataBound builds each row's link from the same setting.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

public partial class ErrLog : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string strPath = Server.MapPath(System.Configuration.ConfigurationSettings.AppSettings["WebErrLogPath"]);

        DirectoryInfo di = new DirectoryInfo(strPath);
        DataTable dt=new DataTable();
        dt.Columns.Add("Name",typeof(string));
        dt.Columns.Add("Length",typeof(long));
		dt.Columns.Add("LastWriteTime",typeof(DateTime));
		DataRow dr;
        foreach (FileInfo fi in di.GetFiles())
        {
			dr=dt.NewRow();
			dr[0]=fi.Name;
			dr[1]=fi.Length;
			dr[2]=fi.LastWriteTime;
			dt.Rows.Add(dr);
        }

		DataView dv=dt.DefaultView;
		// The filter compares LastWriteTime with a yyyy-MM-dd string one year before now, so older
		// files are dropped; an empty folder binds an empty grid.
		dv.RowFilter = " LastWriteTime >= '"+DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd")+"'";
		dv.Sort  = " LastWriteTime desc ";
        
		gvFiles.DataSource = dv;
        gvFiles.DataBind();
    }
	protected void gvFiles_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            HyperLink hlL = (HyperLink)e.Row.FindControl("hlURL");

			// The unmapped setting is used as a URL prefix and the link text is appended directly,
			// so the setting needs a trailing separator.
			string strPath = System.Configuration.ConfigurationSettings.AppSettings["WebErrLogPath"];

			hlL.NavigateUrl = strPath+hlL.Text;
        }
    }
}
