/*
 * Maintains the course type tree. Viewing requires the CourseTypeSEE right. The type XML from
 * CourseTypeBFL is loaded into XmlDataSource1, and the first node is selected once the tree has
 * bound. The selected node's value is copied into a hidden text box. A type can be deleted only
 * when it has no child types and no courses. Renaming and adding a root type open the client-side
 * showEdit form, and the hidden btnBindData reloads the tree.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Xml.Xsl;
using System.Web.UI.WebControls.Expressions;
using LMS.BFL;
using LMS.Model;
using System.Data.SqlClient;
using SMART.Web.Tool;
using Wuqi.Webdiyer;


public partial class Course_CourseTypeLFRM : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        btnBindData.Style["display"] = "none";
        // Response.Redirect with only a URL ends the response, so no later code runs for users
        // without the right.
        if (!CheckRight("CourseTypeSEE"))
        {
            Response.Redirect("~/Err_NoRight.aspx");
        }
        if (!IsPostBack)
        {
            BindData();
        }
        // Hidden on every request, while still holding the selected type id.
        txtCourseTypetID.Style["display"] = "none";
    }

    #region 绑定课程类型数据列表
    private void BindData()
    {
        XmlDataSource1.Data = CourseTypeBFL.Instance.GetCourseTypeXml();
    }
    #endregion

    #region 选取选中项
    protected void tree_DataBound(object sender, EventArgs e)
    {
        // Selects the first node when nothing is selected yet, so later actions have a node to
        // work with.
        if (tree.SelectedNode == null && tree.Nodes.Count > 0)
        {
            tree.Nodes[0].Select();
        }
    }

    #endregion

    #region 选择节点变化触发
    protected void tree_SelectedNodeChanged(object sender, EventArgs e)
    {
        txtCourseTypetID.Text = tree.SelectedNode.Value;
    }
    #endregion

    #region 删除课程类型
    protected void btnDel_Click(object sender, EventArgs e)
    {
        if (tree.SelectedNode == null)
        {
            Js.InfoArtMsg(this, "请选中要删除的类型。");
            return;
        }
        // A node valued "-1" is not a course type, so it cannot be deleted.
        if (tree.SelectedNode.Value == "-1")
        {
            Js.InfoArtMsg(this, "这不是课程类别，不可删除。");
            return;
        }
        int typeID = int.Parse(tree.SelectedNode.Value);
        // Checks for child types first, then for courses. Deletion goes ahead only when both
        // counts are zero.
        if (CourseTypeBFL.Instance.GetCourseTypeSubNum(typeID) > 0)
        {
            Js.InfoArtMsg(this, "您选中的类型有下级类型，请先删除子类型。");
            return;
        }
        if (CourseTypeBFL.Instance.GetCourseTypeCourseNum(typeID) > 0)
        {
            Js.InfoArtMsg(this, "您选中的类型下有课程信息，请先删除此类型的下的所有课程信息。");
            return;
        }

        try
        {
            CourseTypeBFL.Instance.DeleteCourseType(typeID);
            // Removes the node from the tree in place instead of reloading the XML.
            tree.SelectedNode.Parent.ChildNodes.Remove(tree.SelectedNode);
            Js.InfoArtMsg(this, "删除类型成功！", "succeed");
        }
        catch
        {
            Js.InfoArtMsg(this, "删除类型出错，请稍候再试或与技术部相关人员联系。");
        }
    }
    #endregion

    #region 修改类型按钮
    protected void btnModifyName_Click(object sender, EventArgs e)
    {
        if (tree.SelectedNode == null || tree.SelectedNode.Value == "-1")
        {
            Js.InfoArtMsg(this, "请先选中需要修改的类型。");
        }
        else
        {
            Js.RegisterStartupScript(this, "showEdit(" + tree.SelectedNode.Value + ");");
        }
    }
    #endregion

    #region 根节点课程类型按钮
    protected void btnAddRoot_Click(object sender, EventArgs e)
    {
        // Passing 0 to showEdit opens the form for a new root type.
        Js.RegisterStartupScript(this, "showEdit(0);");
    }
    #endregion

    #region 子节点课程类型按钮
    protected void btnAddSub_Click(object sender, EventArgs e)
    {
        txtCourseTypetID.Text = "0";
    }
    #endregion
    protected void btnBindData_Click(object sender, EventArgs e)
    {
        BindData();
    }
}
