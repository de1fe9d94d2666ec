/*
 * Manages the plan type tree, which is loaded from the XML that PlanTypeBFL builds. A hidden text
 * box tracks the id of the selected node. Add and rename are done by the client showEdit function,
 * which receives 0 for a new root or the id of the node to rename. A hidden btnBindData button
 * lets script click it to reload the tree. Deleting checks that the type has no child types and no
 * plans before it removes the node.
 */
using System;
using LMS.BFL;

public partial class Plan_PlanTypeLFRM : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        btnBindData.Style["display"] = "none";

        // Access is checked on every request, including postbacks.
        if (!CheckRight("PlanTypeSEE")) Response.Redirect("~/Err_NoRight.aspx");

        if (!IsPostBack)
        {
            BindData();
        }
        txtPlanTypetID.Style["display"] = "none";
    }

    private void BindData()
    {
        XmlDataSource1.Data = PlanTypeBFL.Instance.GetPlanTypeXml();
    }

    protected void tree_DataBound(object sender, EventArgs e)
    {
        // When nothing is selected yet, the first node is selected so that the handlers have a
        // node to work on.
        if (tree.SelectedNode == null && tree.Nodes.Count > 0) tree.Nodes[0].Select();
    }

    protected void tree_SelectedNodeChanged(object sender, EventArgs e)
    {
        txtPlanTypetID.Text = tree.SelectedNode.Value;
    }

    protected void btnAddRoot_Click(object sender, EventArgs e)
    {
        Js.RegisterStartupScript(this, @"showEdit(0);");
    }

    protected void btnDel_Click(object sender, EventArgs e)
    {
        if (tree.SelectedNode == null)
        {
            Js.InfoArtMsg(this, "请选中要删除的类型。");
            return;
        }

        // A node with value "-1" is not a real type, so it is never deleted or renamed.
        if (tree.SelectedNode.Value == "-1")
        {
            Js.InfoArtMsg(this, "这不是计划类型，不可删除。");
            return;
        }

        int typeId = int.Parse(tree.SelectedNode.Value);
        if (PlanTypeBFL.Instance.GetPlanTypeSubNum(typeId) > 0)
        {
            Js.InfoArtMsg(this, "您选中的类型有下级类型，请先删除子类型。");
            return;
        }

        if (PlanTypeBFL.Instance.GetPlanTypePlanNum(typeId) > 0)
        {
            Js.InfoArtMsg(this, "您选中的类型下有计划信息，请先删除此类型的下的所有计划信息。");
            return;
        }

        try
        {
            PlanTypeBFL.Instance.DeletePlanType(typeId);
            // The node is removed from the displayed tree directly, without reloading the XML.
            tree.SelectedNode.Parent.ChildNodes.Remove(tree.SelectedNode);
            Js.InfoArtMsg(this, "删除类型成功！");
        }
        catch
        {
            Js.InfoArtMsg(this, "删除类型出错，请稍候再试或与技术部相关人员联系。");
        }
    }

    protected void btnModifyName_Click(object sender, EventArgs e)
    {
        if (tree.SelectedNode == null || tree.SelectedNode.Value == "-1")
        {
            Js.InfoArtMsg(this, "请先选中需要修改的类型。");
            return;
        }

        Js.RegisterStartupScript(this, @"showEdit(" + tree.SelectedNode.Value + ");");
    }

    protected void btnAddSub_Click(object sender, EventArgs e)
    {
        // Setting the tracked id to 0 clears the current type selection held in the box.
        txtPlanTypetID.Text = "0";
    }

    protected void btnBindData_Click(object sender, EventArgs e)
    {
        BindData();
    }
}
