/*
 * Manages the tree of knowledge classes, which is bound from XML that the business layer returns.
 * The add-root, add-sub and rename buttons each store an operation code (1, 2 or 3) in ViewState
 * and show an edit layer. btnSave_Click reads that code to choose the action. Adds and renames
 * check for duplicate names, then change tree nodes in place instead of rebinding. Selecting a
 * node stores the ids of the leaf classes below it, which deletion uses to refuse classes that
 * still hold records. Viewing requires the KnowledgeClassManage_ESEE right.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

using SMART.Web.Tool;

using LMS.BFL;
using LMS.Model;
using System.Web.SessionState;

public partial class KnowledgeClassManage_E : LMS.PageBase
{
  

    str str = new str();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (!CheckRight("KnowledgeClassManage_ESEE"))
            {
                // Response.Redirect ends the request here, so BindData is not reached without the
                // right.
                Response.Redirect("~/Err_NoRight.aspx");
            }
            // Binding happens only on the first load.
            BindData();
        }
    }

    private void BindData()
    {
        XmlDataSource1.Data = KnowledgeClass_EBFL.Instance.GetKnowledgeClassXML("");
    }
 
    protected void tree_DataBound(object sender, EventArgs e)
    {
        // After binding, selects the first top node when nothing is selected, so handlers that
        // read SelectedNode have a node.
        if (tree.SelectedNode == null && tree.Nodes.Count > 0)
        {
            tree.Nodes[0].Select();
        }
    }

    protected void tree_SelectedNodeChanged(object sender, EventArgs e)
    {
        // Node values are class ids; values of 0 or less leave strClassIDs empty.
        int tmid = int.Parse(tree.SelectedNode.Value);
        string strClassIDs = string.Empty;
        if (tmid > 0)
        {
            // A leaf stores its own id. A branch stores its leaves' ids with the leading comma
            // from classIDs removed: leaves 4 and 7 give ",4,7", then "4,7".
            int nodeCount = tree.SelectedNode.ChildNodes.Count;
            if (nodeCount == 0)
            {
                strClassIDs = tree.SelectedNode.Value;
            }
            else
            {
                strClassIDs = classIDs(tree.SelectedNode).Remove(0,1);
            }
        }

        // The last selection is kept here for btnDel_Click. An empty value makes deletion skip the
        // record check.
        ViewState["sortIDs"] = strClassIDs;
    }

    /// <summary>
    /// Accumulator for classIDs. The page object is created per request, so it starts empty, but a
    /// second call in the same request would keep appending.
    /// </summary>
    string strClass = "";
    /// <summary>
    /// Depth-first walk that appends a comma plus the value of each leaf below node; inner nodes
    /// add nothing themselves. The result starts with a comma whenever any leaf is found.
    /// </summary>
    private string classIDs(TreeNode node)
    {
        TreeNodeCollection tmpNodeCol = node.ChildNodes;
        if (node.ChildNodes.Count == 0)
        {
            strClass = strClass + "," + node.Value;
        }
        else
        {
            for (int i = 0; i < tmpNodeCol.Count; i++)
            {
                classIDs(tmpNodeCol[i]);
            }
        }
        return strClass;
    }
    protected void btnAddRoot_Click(object sender, EventArgs e)
    {
        if (tree.SelectedNode == null)
        {
            Js.InfoArtMsg(this, "请先选中需要添加的类别。");
            return;
        }
        int pid = int.Parse(tree.SelectedNode.Value);
        // Code 1 is a top-level add; btnSave_Click selects the first top node before adding.
        ViewState["operation"] = 1;
        // Shows the edit layer; hideLayer reverses both styles.
        LayerAll.Style.Add("display", "block");
        LayerShow.Style.Add("display", "");
        txtClassName.Focus();
        txtClassName.Text = string.Empty;
    }

    protected void btnAddSub_Click(object sender, EventArgs e)
    {
        if (tree.SelectedNode == null)
        {
            Js.InfoArtMsg(this, "请先选中需要添加的类别。");
            return;
        }
        int pid = int.Parse(tree.SelectedNode.Value);

        // Code 2 adds under whichever node is selected when Save is clicked.
        ViewState["operation"] = 2;
        LayerAll.Style.Add("display", "block");
        LayerShow.Style.Add("display", "");
        txtClassName.Focus();
        txtClassName.Text = string.Empty;
    }

    protected void btnModifyName_Click(object sender, EventArgs e)
    {
        if (tree.SelectedNode == null)
        {
            Js.InfoArtMsg(this, "请选择您要修改的类别名称。");
            return;
        }
        // Negative values mark the root; btnSave_Click checks again for -1.
        if (Convert.ToInt32(tree.SelectedNode.Value) < 0)
        {
            Js.InfoArtMsg(this, "根节点不能修改。");
            return;
        }
        txtClassName.Text = tree.SelectedNode.Text;
        // Saved so Save can skip the duplicate check when the name is unchanged.
        ViewState["originalName"] = tree.SelectedNode.Text;
        int pid = int.Parse(tree.SelectedNode.Value);
        ViewState["operation"] = 3;
        LayerAll.Style.Add("display", "block");
        LayerShow.Style.Add("display", "");
        txtClassName.Focus();


    }

    protected void btnDel_Click(object sender, EventArgs e)
    {
        if (tree.SelectedNode == null)
        {
            Js.InfoArtMsg(this, "请选中要删除的类别。");
            return;
        }
        int deletePid = int.Parse(tree.SelectedNode.Value);

        // Only leaf classes can be deleted.
        if (tree.SelectedNode.ChildNodes.Count > 0)
        {
            Js.InfoArtMsg(this, "您选中的类别有下级类别，请先删除子类别。");
            return;

        }
        // For a leaf, sortIDs is its single id, giving a condition such as ClassID=4. Any matching
        // knowledge record blocks the delete.
        if (ViewState["sortIDs"] != null && ViewState["sortIDs"].ToString() != string.Empty)
        {
            string tmpid = ViewState["sortIDs"].ToString();
            string condition = string.Format("ClassID={0}", tmpid);
            DataSet ds = Knowledge_EBFL.Instance.GetKnowledge_EDS(condition);
            int recordCount = ds.Tables[0].Rows.Count;
            if (recordCount > 0)
            {
                Js.InfoArtMsg(this, "您选中的类别下有信息，请先删除此类别的下的所有信息。");
                return;
            }
        }
        try
        {
            KnowledgeClass_EBFL.Instance.DeleteKnowledgeClass_E(deletePid);
            // The node is removed only after the business call succeeds; if that call throws, the
            // tree is left as it was.
            tree.SelectedNode.Parent.ChildNodes.Remove(tree.SelectedNode);
            Js.InfoArtMsg(this, "删除成功！", "succeed");
        }
        catch
        {
            Js.InfoArtMsg(this, "删除类别出错，请稍候再试或与技术部相关人员联系。");
        }
    }

    /// <summary>
    /// Adds a class under the selected node, or under the first top node if none is selected. Empty
    /// or duplicate names are rejected. On success it inserts a node carrying the returned id,
    /// selects it and expands its ancestors.
    /// </summary>
    private void AddKnowledgeClass()
    {
        if (tree.SelectedNode == null)
        {
            tree.Nodes[0].Select();
        }

        KnowledgeClass_E _model = new KnowledgeClass_E();

        int pidInt = int.Parse(tree.SelectedNode.Value);
        // The text is trimmed and then filtered, and the emptiness check runs on the filtered
        // result.
        string className = Common.ReplaceBadChar(txtClassName.Text.Trim());
        _model.ParentID = pidInt;
        _model.ClassName = className;
        if (string.IsNullOrEmpty(className))
        {
            Js.InfoArtMsg(this, "请输入类别名称。");
            return;
        }

        try
        {
            // The duplicate check receives only the name, not the parent id.
            bool _result = KnowledgeClass_EBFL.Instance.HasKnowledgeClassName(className);
            if (_result)
            {
                Js.InfoArtMsg(this, "类别名称重复。");
                return;
            }

            int gid = KnowledgeClass_EBFL.Instance.AddKnowledgeClass_E(_model);

            // The new node's value is the id returned by the insert, so later actions on it use
            // the stored id.
            TreeNode tmpNode = new TreeNode(className, gid.ToString());
            tree.SelectedNode.ChildNodes.Add(tmpNode);
            tmpNode.Select();
            TreeNode nChildNode = tmpNode;
            // Expands upward from the new node until it passes the top or reaches a node whose
            // value is "0".
            while (nChildNode != null && nChildNode.Value != "0")
            {
                nChildNode.Expand();
                nChildNode = nChildNode.Parent;
            }
            // The layer is hidden only on success, so failed input stays in the box for
            // correction.
            hideLayer();
            Js.InfoArtMsg(this, "添加成功！", "succeed");
        }
        catch
        {
            Js.InfoArtMsg(this, "添加出错，请稍后再试。");
        }
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        // Reads the code stored by the button that opened the layer; values other than 1, 2 or 3
        // do nothing.
        string operation = ViewState["operation"].ToString();
        switch (operation)
        {
            case "1":
                // Forces the first top node to be the parent for a top-level add.
                tree.Nodes[0].Select();
                AddKnowledgeClass();
                break;
            case "2":
                AddKnowledgeClass();
                break;
            case "3":
                #region 修改名称
                int id = int.Parse(tree.SelectedNode.Value);
                // Here the text is filtered before trimming, the reverse of AddKnowledgeClass.
                string className = Common.ReplaceBadChar(txtClassName.Text).Trim();
                if (id == -1)
                {
                    Js.InfoArtMsg(this, "根节点不能修改。");
                    return;
                }
                if (string.IsNullOrEmpty(className))
                {
                    Js.InfoArtMsg(this, "请输入类别名称。");
                    return;
                }

                KnowledgeClass_E _model = new KnowledgeClass_E();
                _model.ID = id;
                _model.ClassName = className;

                try
                {
                    //当类名没有改变时允许修改。
                    if (ViewState["originalName"].ToString() != className)
                    {
                        bool _result = KnowledgeClass_EBFL.Instance.HasKnowledgeClassName(className);
                        if (_result)
                        {
                            Js.InfoArtMsg(this, "类别名称重复。");
                            return;
                        }
                    }

                    // The tree node is renamed only after the stored update succeeds.
                    KnowledgeClass_EBFL.Instance.UpdateKnowledgeClass_E(_model);
                    tree.SelectedNode.Text = className;
                    hideLayer();
                    Js.InfoArtMsg(this, "修改成功！", "succeed");
                }
                catch
                {
                    Js.InfoArtMsg(this, "修改类别名称出错，请稍候再试或与技术部相关人员联系。");
                }
                #endregion
                break;
        }

    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {
        hideLayer();
    }

    /// <summary>
    /// Hides both the edit layer and its backdrop element.
    /// </summary>
    private void hideLayer()
    {
        LayerAll.Style.Add("display", "none");
        LayerShow.Style.Add("display", "none");
    }
}
