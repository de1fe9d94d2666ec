/*
 * Adds or renames a course type: query value "id" of "0" means a new type, and any other value is
 * the TypeID to edit. A user without the "CourseTypeSEE" right is redirected away. Both paths
 * reject a blank name or one already used by another type, then save, report the result and
 * schedule the dialog to close.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LMS.Model;
using LMS.BFL;

public partial class Course_CourseTypeEFRM : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!CheckRight("CourseTypeSEE"))
        {
            // Response.Redirect with one argument ends the response, so the code below does not
            // run.
            Response.Redirect("~/Err_NoRight.aspx");
        }
        if (!this.IsPostBack)
        {
            BindData();
        }
    }

    private void BindData()
    {
        // For an existing type, the name box is filled only on the first load, so postbacks keep
        // the user's edit.
        if (Request.QueryString["id"] != "0")
        {
            CourseType CourseType = CourseTypeBFL.Instance.GetCourseType(int.Parse(Request.QueryString["id"].ToString()));
            txtCourseTypeName.Text = CourseType.Name;
        }
    }

    protected void btnOK_Click(object sender, EventArgs e)
    {
        if (Request.QueryString["id"] == "0")
        {
            AddCourseType();
        }
        else
        {
            ModifyType();
        }
    }

    private void AddCourseType()
    {
        if (String.IsNullOrEmpty(txtCourseTypeName.Text.Trim()))
        {
            Js.InfoArtMsg(this, "类型名称不能为空，请重新输入。", "alert", 2);
            return;
        }

        // New types are always created at the top level, with parent -1.
        int nParentId = -1;
        string strNodeName = Common.ReplaceBadChar(txtCourseTypeName.Text.Trim());
        // The name is cleaned by ReplaceBadChar, and single quotes are doubled inside the SQL
        // filter text.
        DataSet dsCourseType = CourseTypeBFL.Instance.GetCourseTypeDS(" and Name='" + strNodeName.Replace("'", "''") + "'");
        if (dsCourseType.Tables[0].Rows.Count > 0)
        {
            Js.InfoArtMsg(this, "已有同名的课程类别！请重命名！");
            return;
        }

        CourseType CourseType = new CourseType();
        CourseType.ParentID = nParentId;
        CourseType.Name = strNodeName;
        CourseType.Descrip = "";
        CourseType.Deleted = 0;
        CourseType.LastWriteTime = DateTime.Now;

        // The full code is built in two steps. The parent's code is stored first, and once the
        // insert returns an ID, that ID is appended after a colon; for example, code P and new ID
        // 42 become "P:42".
        string FullCode = CourseTypeBFL.Instance.GetFullCode(CourseType.ParentID.Value);
        CourseType.FullCode = FullCode;

        try
        {
            int nReID = CourseTypeBFL.Instance.AddCourseType(CourseType);
            // When the insert returns 0 or less, the stored code stays the parent's, yet the
            // success message still shows.
            if (nReID > 0)
            {
                FullCode = FullCode + ":" + nReID;
                CourseTypeBFL.Instance.UpdateCourseTypeFullCode(FullCode, nReID.ToString());
            }
            Js.InfoArtMsg(this, "添加类型成功！", "succeed");
            Js.RegisterStartupScript(this, "window.setTimeout(myClose,2000);");
        }
        catch
        {
            Js.InfoArtMsg(this, "添加类型失败！");
        }
    }

    private void ModifyType()
    {
        if (string.IsNullOrEmpty(txtCourseTypeName.Text.Trim()))
        {
            Js.InfoArtMsg(this, "输入的类型名称有误，请重新输入。");
            return;
        }

        int id = int.Parse(Request.QueryString["id"]);
        string strNodeName = Common.ReplaceBadChar(txtCourseTypeName.Text).Trim();
        // The edited type is excluded by TypeID, so saving it under its own current name passes
        // the duplicate check.
        DataSet dsCourseType = CourseTypeBFL.Instance.GetCourseTypeDS(" and Name='" + strNodeName.Replace("'", "''") + "' and TypeID<>" + id);
        if (dsCourseType.Tables[0].Rows.Count > 0)
        {
            Js.InfoArtMsg(this, "已有同名的课程类别！请重命名！");
            return;
        }

        // Only TypeID, Name and LastWriteTime are set on the object passed to UpdateCourseType.
        CourseType courseType = new CourseType();
        courseType.TypeID = id;
        courseType.Name = strNodeName;
        courseType.LastWriteTime = DateTime.Now;
        try
        {
            CourseTypeBFL.Instance.UpdateCourseType(courseType);
            Js.InfoArtMsg(this, "修改类型成功！", "succeed");
            Js.RegisterStartupScript(this, "window.setTimeout(myClose,2000);");
        }
        catch
        {
            Js.InfoArtMsg(this, "修改类型名称失败!");
        }
    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {
        // Closes the parent window's dialog with ID myDialogNote through client script, without a
        // server round trip.
        Js.RegisterStartupScript(this, "parent.art.dialog({id:'myDialogNote'}).close();");
    }
}
