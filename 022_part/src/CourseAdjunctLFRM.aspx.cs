/*
 * Lists the attachments of the course named by the query string Id, labels each one by file type,
 * and lets the user open, edit or delete them. Deleting a row removes its file from disk and then
 * its record. SCORM packages also lose their extracted folder and SCO data. When the course has no
 * attachments left, its state is set to 0. SCORM features show only when the "scorm" app setting
 * allows them. The pager keeps a one-based page and the grid a zero-based one, and the paging
 * handler sets both before BindData.
 */
using System;
using System.Data ;
using System.Configuration; 
using System.Collections;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using LMS.Model;
using System.Collections.Generic;
using System.Data.OleDb;
using SCORMLib;
using ICSharpCode.SharpZipLib.Zip;
 
public partial class Course_CourseAdjunctLFRM : LMS.PageBase
{
    
    protected void Page_Load(object sender, EventArgs e)
    {
        
        //检查权限
        if (!CheckRight("CourseSEE")) Response.Redirect("~/Err_NoRight.aspx");

        // A setting of "0" hides the SCORM upload button, and any other value leaves it shown.
        if (ConfigurationSettings.AppSettings["scorm"] == "0") btnAddSCORM.Visible = false;

        // CheckSelect runs in the browser before the delete postback, and a false result cancels
        // it.
        btnDel.Attributes.Add("onclick", "return CheckSelect();");
        if (!IsPostBack)
        {
            BindData();
        }
    }

    private void BindData()
    {
        string courseId = Request.QueryString["Id"];
        int courseIdValue;
        // A missing or non-numeric Id leaves courseIdValue at 0, so the filter becomes "And
        // CourseID=0".
        int.TryParse(courseId, out courseIdValue);
        string strWhere = "And CourseID=" + courseIdValue;
        IList<CourseAdjunct> adjunctCol = CourseAdjunctBFL.Instance.GetCourseAdjunctList(strWhere);
 
        // The full list goes to the grid, which pages it itself, so the pager only gets the count.
        myAspNetPager.RecordCount = adjunctCol.Count;
        //显示当前页面摸个数据的选择列表组				
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        gvCourseAdjunct.DataSource = adjunctCol;
        gvCourseAdjunct.DataBind();
    }

    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        // Pager page 2 becomes grid page 1. Both are set before rebinding so they stay in step.
        gvCourseAdjunct.PageIndex = e.NewPageIndex-1;
        myAspNetPager.CurrentPageIndex = e.NewPageIndex;
        BindData();
    }

    protected void btnAdd_Click(object sender, EventArgs e)
    {
        Response.Redirect(string.Format("SelectUpload.aspx?courseid={0}", Request.QueryString["Id"]));

    }
    protected void btnDel_Click(object sender, EventArgs e)
    {
        try
        {
            // Each checked data row is handled in turn. An exception anywhere stops the loop, and
            // only the failure message is shown, while rows already deleted stay deleted.
            foreach (GridViewRow gvr in this.gvCourseAdjunct.Rows)
            { 
                CheckBox CheAll = (CheckBox)gvr.FindControl("chkSel");
                if (CheAll.Checked && gvr.RowType == DataControlRowType.DataRow)
                {
                    // Cell 1 is compared with the label that RowDataBound writes for zip and rar
                    // files, not with the raw extension.
                    if (gvr.Cells[1].Text == "SCORM课件")
                    {
                        // Cell 3 holds the stored name under the SCORM files folder. The extracted
                        // package there is removed first, then its SCO data, then the attachment
                        // record.
                        string physicsPath = "~/SCORM/SCORMFILES/" + gvr.Cells[3].Text;
                        string pathUpload = Server.MapPath(physicsPath);

                        if (Directory.Exists(pathUpload))
                        {
                            DeleteFolder(pathUpload);
                        }
                        SCORMLib.SCO_LMS.DeleteSCOData(Request.QueryString["id"].ToString(), gvCourseAdjunct.DataKeys[gvr.RowIndex].Value.ToString()); // 删除时，SCO_LMS是根据courseID和adjunctID (课件ID）来删除的
                        CourseAdjunctBFL.Instance.DeleteCourseAdjunct(Int32.Parse(gvCourseAdjunct.DataKeys[gvr.RowIndex].Value.ToString()));
                    }
                    else
                    {
                        string physicsPath = "~/Upload/CourseAdjunct/" + gvr.Cells[3].Text;
                        string pathUpload = Server.MapPath(physicsPath);
                        if (File.Exists(pathUpload))
                        {
                            FileInfo fi = new FileInfo(pathUpload);
                            // File.Delete throws on a read-only file, so the attribute is cleared
                            // first.
                            if (fi.Attributes.ToString().IndexOf("ReadOnly") != -1)
                            {
                                fi.Attributes = FileAttributes.Normal;
                            }
                            File.Delete(pathUpload);
                        }
                        CourseAdjunctBFL.Instance.DeleteCourseAdjunct(Int32.Parse(gvCourseAdjunct.DataKeys[gvr.RowIndex].Value.ToString()));
                    }
                }
            }

            //是否已全部删除课件
            if (CourseAdjunctBFL.Instance.GetCourseAdjunctList(" and CourseID=" + int.Parse(Request.QueryString["Id"].ToString())).Count < 1)
            {
                // The state is reset only when the course has no attachments left after every
                // checked row is processed.
                CourseBFL.Instance.UpdateCourseState(int.Parse(Request.QueryString["Id"].ToString()), 0);   //执行课件表的相应程的状态，置为未启用
            }
            Js.InfoArtMsg(this, "删除成功!", "succeed");
            BindData();

        }
        catch
        {
            Js.InfoArtMsg(this, "删除失败!"); 
        }
    }

    /// <summary>
    /// Removes a directory tree depth first. Files in each folder are deleted and subfolders are
    /// handled by recursion, so the non-recursive Directory.Delete only ever meets an empty folder.
    /// </summary>
    private static void DeleteFolder(string dir)
    {
        foreach (string d in Directory.GetFileSystemEntries(dir))
        {
            if (File.Exists(d))
            {
                FileInfo fi = new FileInfo(d);
                if (fi.Attributes.ToString().IndexOf("Readonly") != 1)
                {
                    fi.Attributes = FileAttributes.Normal;
                }
                File.Delete(d);
            }
            else
            {
                DeleteFolder(d);
            }
        }
        Directory.Delete(dir);
    }
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect(@"CourseLFRM.aspx?tag=1");
    }
    protected void gvCourseAdjunct_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string str = string.Empty;
        try
        {
            // If the source has no row, the exception text is shown and str stays empty, but the
            // command below still runs with it.
            Control ctl = e.CommandSource as Control;
            GridViewRow pc = ctl.NamingContainer as GridViewRow;
            int index = pc.RowIndex;
            str = gvCourseAdjunct.DataKeys[index].Value.ToString();
        }
        catch (Exception ex)
        {
            SMART.Web.Tool.js.MessageBox(this, ex.ToString());
        }
        if (e.CommandName.ToLower().Equals("edit1"))
        {
            // The course id is URL-encoded and any apostrophe escaped as %27, because the URL is
            // placed inside a single-quoted script string passed to showEdit.
            string url1 = "CourseAdjunctEFRM.aspx?pid=" + HttpUtility.UrlEncode(Request.QueryString["Id"].ToString()).Replace("'", "%27") + "&id=" + str;
            Js.RegisterStartupScript(this, "showEdit('" + url1 + "');");
        }
        else if (e.CommandName.ToLower().Equals("scorm"))
        {
            //打开SCORM课件管理界面，执行课件发布与管理操作
            Response.Redirect(string.Format("../scorm/SCORMCourse.aspx?courseid={0}&id={1}", Request.QueryString["Id"], str));
        }
        else if (e.CommandName.ToLower().Equals("read"))
        {
            // The reader page gets the course id as pid and the attachment key as ID.
            Response.Redirect(string.Format("../Learn/DocReader.aspx?pid={0}&ID={1}", Request.QueryString["Id"], str )); 
        }
    }

    protected void gvCourseAdjunct_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#e8f0f3'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            #region 文件类型

            // Cell 1 arrives as the file extension and is replaced by a readable label. Any
            // extension not listed falls to the default label.
            string type = e.Row.Cells[1].Text;
            switch (type)
            {
                case "flv":
                    e.Row.Cells[1].Text = "Flash视频";
                    break;
                case "swf":
                    e.Row.Cells[1].Text = "Flash";
                    break;
                case "txt":
                    e.Row.Cells[1].Text = "文本文档";
                    break;
                case "pdf":
                    e.Row.Cells[1].Text = "PDF文档";
                    break;
                case "mht":
                    e.Row.Cells[1].Text = "网页文档";
                    break;
                case "doc":
                    e.Row.Cells[1].Text = "Word文档";
                    break;
                case "ppt":
                    e.Row.Cells[1].Text = "PPT文档";
                    break;
                case "xls":
                    e.Row.Cells[1].Text = "Excel文档";
                    break;
                
                // The rar and zip branches are the same: both are labelled as SCORM packages.
                case "rar":
                    LinkButton lbtnTemp2 = (LinkButton)e.Row.FindControl("ibtnEdit");
                    
                    e.Row.Cells[1].Text = "SCORM课件";

                    // With SCORM enabled, the error image is shown when no SCO data exists for
                    // this course and attachment, and hidden otherwise.
                    if (ConfigurationSettings.AppSettings["scorm"] == "1")  // 只有scorm功能开放时，才绑定
                    {
                        if (SCO_LMS.GetSCODataList(" and courseid=" + int.Parse(Request.QueryString["Id"].ToString()) + " and adjunctid=" + gvCourseAdjunct.DataKeys[e.Row.RowIndex].Value.ToString()).Count == 0)
                        {
                            System.Web.UI.WebControls.Image imgErr = (System.Web.UI.WebControls.Image)e.Row.FindControl("imgSCORMErr");
                            imgErr.Visible = true;
                        }
                        else
                        {
                            System.Web.UI.WebControls.Image imgErr = (System.Web.UI.WebControls.Image)e.Row.FindControl("imgSCORMErr");
                            imgErr.Visible = false;
                        }
                    }


                    break;

                 case "zip":
                    LinkButton lbtnTemp = (LinkButton)e.Row.FindControl("ibtnEdit");
                    
                    e.Row.Cells[1].Text = "SCORM课件";

                    if (ConfigurationSettings.AppSettings["scorm"] == "1")  // 只有scorm功能开放时，才绑定
                    {
                        if (SCO_LMS.GetSCODataList(" and courseid=" + int.Parse(Request.QueryString["Id"].ToString()) + " and adjunctid=" + gvCourseAdjunct.DataKeys[e.Row.RowIndex].Value.ToString()).Count == 0)
                        {
                            System.Web.UI.WebControls.Image imgErr = (System.Web.UI.WebControls.Image)e.Row.FindControl("imgSCORMErr");
                            imgErr.Visible = true;

                        }
                        else
                        {
                            System.Web.UI.WebControls.Image imgErr = (System.Web.UI.WebControls.Image)e.Row.FindControl("imgSCORMErr");
                            imgErr.Visible = false;
                            
                        }
                    }

                    break;
                // Every extension not matched above, including an empty one, gets the audio/video
                // label.
                default:
                    e.Row.Cells[1].Text = "音频/视频";
                    break;
            }
            #endregion
            
        }
    }

    protected void btnAddSCORM_Click(object sender, EventArgs e)
    {
        // Opens the SCORM page with only the course id and no attachment id, unlike the row
        // command's scorm link.
        Response.Redirect(string.Format("../scorm/SCORMCourse.aspx?courseid={0}", Request.QueryString["ID"]));

    }
}
