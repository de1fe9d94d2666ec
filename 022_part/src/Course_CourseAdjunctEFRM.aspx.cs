/*
 * Edits one course attachment record, and only users who hold the CourseSEE right can open it. On
 * first load the course list is filled, and then either an existing attachment named by the Id
 * query value is loaded or the course from pid is preselected. The loaded attachment is kept in
 * view state so that btnSave_Click can change its course, name and write time and pass it to
 * CourseAdjunctBFL. The return button runs a script that closes the parent dialog.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using SMART.Web.Tool;

public partial class Course_CourseAdjunctEFRM : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {

        // Response.Redirect(string) ends the response, so nothing below runs for a user without
        // the right.
        if (!CheckRight("CourseSEE")) Response.Redirect("~/Err_NoRight.aspx");

        // On postbacks the controls keep their posted values, and rebinding here would overwrite
        // the user's edits.
        if (!IsPostBack)
        {
            // InitData must run first because BindData sets ddlCourseID.SelectedValue, which needs
            // the items to exist.
            InitData();
            BindData();
        }
    
    }

    private void InitData()
    {
        //课程初始化
        ddlCourseID.DataSource = CourseBFL.Instance.GetCourseDS("");
        ddlCourseID.DataTextField = "Name";
        ddlCourseID.DataValueField = "CourseID";
        ddlCourseID.DataBind();

    }

    private void BindData()
    {
        if (Request.QueryString["Id"] != null) //对内容的修改
        {
            LMS.Model.CourseAdjunct courseadjunct = CourseAdjunctBFL.Instance.GetCourseAdjunct(int.Parse(Request.QueryString["Id"]));
            // The loaded model is carried across the postback in view state, and btnSave_Click
            // reads this same object back.
            this.ViewState["courseadjunct"] = courseadjunct;
            ddlCourseID.SelectedValue = courseadjunct.CourseID.ToString();
            this.txtName.Text = courseadjunct.FileName;

        }
        else
        {
            ddlCourseID.SelectedValue = Request.QueryString["pid"];
        }
    }
    
    /// <summary>
    /// 返回按钮
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        // Closes the parent window's dialog with id myDialogNote, and no data is saved.
        Js.RegisterStartupScript(this, "parent.art.dialog({id:'myDialogNote'}).close();");
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {

        // The course comes from the dropdown, so saving can move the attachment to a different
        // course.
        int courseid = int.Parse(ddlCourseID.SelectedValue);
        DateTime dt=DateTime.Now;
        string FileName = this.txtName.Text.Trim();

        // Only CourseID, FileName and LastWriteTime are changed below, and every other field keeps
        // the value loaded in BindData.
        LMS.Model.CourseAdjunct courseadjunct = (LMS.Model.CourseAdjunct)this.ViewState["courseadjunct"];

        courseadjunct.CourseID = courseid;
        courseadjunct.FileName = FileName;
        courseadjunct.LastWriteTime = dt;

        try
        {
           
                CourseAdjunctBFL.Instance.UpdateCourseAdjunct(courseadjunct);

                js.MessageBox(this, "修改成功！");    
                
        }
        catch 
        {
           // Any exception from the update ends here, and its details are not shown.
           js.MessageBox(this, "修改失败！");
        }
    }
}
