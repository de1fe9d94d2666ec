/*
 * Lets a user with the KnowledgeManage_ESEE right list, search, sort, add, edit and delete
 * enterprise knowledge records on one page, switching between a grid panel and an add/edit panel.
 * When the class tree binds, it selects a node and calls BindData. BindData builds a
 * condition-and-order tail from the search and sort choices kept in ViewState and asks
 * Knowledge_EBFL for one page of rows. ViewState["isEditing"] decides whether btnSave_Click
 * updates or inserts, and txtProductID carries the current record's ID across postbacks for saving
 * and attachments. A second tree, TreeView1, shown in an overlay layer, picks the leaf class for
 * the record on the form.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class Knowledge_KnowledgeManage_E : LMS.PageBase
{
    /// <summary>
    /// Authority service client used in gvKnowledge_RowDataBound to look up each row's user name.
    /// </summary>
    AuthorityServiceClient client = new AuthorityServiceClient();
    SMART.Web.Tool.str str = new SMART.Web.Tool.str();
    /// <summary>
    /// Page number for BindData. It starts at 1 on every request and changes only in
    /// AspNetPager1_PageChanging, so a rebind from any other event shows the first page.
    /// </summary>
    int pageIndex = 1;    
    /// <summary>
    /// Accumulator for classIDs; each leaf it reaches appends "," plus its value.
    /// </summary>
    string strClass = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        // Set on every request, before any postback handler runs.
        KnowledgeAttachment.Type = 1;
        // The client-side CheckSelect runs first; if it returns false, the batch-delete postback
        // does not happen.
        btnBatchDel.Attributes.Add("onclick", "return CheckSelect();");
        if (!IsPostBack)
        {
            // The right is checked only on the first request, not on postbacks.
            if (!CheckRight("KnowledgeManage_ESEE"))
                Response.Redirect("~/Err_NoRight.aspx");
            // The same class XML feeds both data sources, and a copy is kept in ViewState under
            // xmlStr.
            string strXml = LMS.BFL.KnowledgeClass_EBFL.Instance.GetKnowledgeClassXML("");
            XmlDataSource1.Data = strXml;
            ViewState["xmlStr"] = strXml;
            XmlDataSource2.Data = strXml;
            lblNav.Text = "企业知识列表";
        }
    }

    private void BindData()
    {
        // Rebinds with no extra condition, so all filtering comes from ViewState.
        BindData("");
    }

    private void BindData(string condition)
    {
        int totalRowCount, pageCount;

        int pageSize = 10;
        // tree.SelectedNode must be set and its value numeric, which is why tree_DataBound and
        // btnReturn_Click select the first node beforehand.
        int levelValue = int.Parse(tree.SelectedNode.Value);
        string classIDlist = String.Empty;
        // A value of 0 or below sends an empty class list. A leaf sends its own ID, and a node
        // with children sends every leaf ID beneath it.
        if (levelValue > 0)
        {
            int count = tree.SelectedNode.ChildNodes.Count;
            if (count == 0)
            {
                classIDlist = tree.SelectedNode.Value;
            }
            else
            {

                // classIDs returns a leading comma, e.g. leaves 3 and 5 give ",3,5", and Remove(0,
                // 1) turns that into "3,5".
                classIDlist = classIDs(tree.SelectedNode).Remove(0, 1);
            }
        }
        // The search condition goes first and the order clause is appended after it, so the ORDER
        // BY always ends the tail passed to GetKnowledgeList.
        if (ViewState["Condition"] != null)
            condition += ViewState["Condition"].ToString();
        if (ViewState["order"] == null)
            condition += " order by k.CreateTime desc ";
        else
            condition += ViewState["order"].ToString();
        // Returns only page pageIndex at 10 rows per page, and reports the total row and page
        // counts through the out parameters.
        DataTable dt = LMS.BFL.Knowledge_EBFL.Instance.GetKnowledgeList(classIDlist, condition, pageSize, pageIndex,
            out totalRowCount, out pageCount);
        gvKnowledge.DataSource = dt;
        gvKnowledge.DataBind();
        // The pager computes its links from RecordCount and PageSize; e.g. 23 records at 10 per
        // page give 3 pages.
        myAspNetPager.RecordCount = totalRowCount;
        myAspNetPager.PageSize = pageSize;
        myAspNetPager.CurrentPageIndex = pageIndex;

        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        // Every rebind returns to the grid and clears the edit and add flags.
        panelGrid.Visible = true;
        panelAdd_Edit.Visible = false;
        ViewState["isEditing"] = false;
        ViewState["isAdd"] = false;

    }

    protected void btnReturn_Click(object sender, EventArgs e)
    {
        // BindData needs a selected node, so the first root is selected when none is.
        if (tree.SelectedNode == null && tree.Nodes.Count > 0)
        { tree.Nodes[0].Select(); }

        panelGrid.Visible = true;
        panelAdd_Edit.Visible = false;
        ViewState["isEditing"] = false;
        ViewState["isAdd"] = false;
        BindData();
        lblNav.Text = "企业知识列表";
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {

        // Each failed check shows a message and returns, so nothing is saved unless class, title
        // and content are all present.
        if (string.IsNullOrEmpty(Common.ReplaceBadChar(lblClassName.Text.Trim())))
        {
            Js.InfoArtMsg(this, "请选择类别名称。");
            return;
        }
        if (string.IsNullOrEmpty(Common.ReplaceBadChar(txtName.Text.Trim())))
        {
            Js.InfoArtMsg(this, "请输入标题。");
            return;
        }
        if (string.IsNullOrEmpty(txtDescription.Value.Trim()))
        {
            Js.InfoArtMsg(this, "请输入内容。");
            return;
        }
        LMS.Model.Knowledge_E knowledge = GetKnowledgeFromTextbox();
        // ViewState["isEditing"] is set by gvKnowledge_RowEditing and btnNo_Click. A missing value
        // converts to false and takes the insert branch.
        if (Convert.ToBoolean(ViewState["isEditing"]))
        {
            try
            {
                // The ID comes from txtProductID, which is filled when a row is opened for editing
                // or after an insert.
                knowledge.ID = Int32.Parse(txtProductID.Text);
                LMS.BFL.Knowledge_EBFL.Instance.UpdateKnowledge_E(knowledge);
                Js.InfoArtMsg(this, "更新成功。", "succeed");
                btnAddGoOn.Visible = true;
                lblNav.Text = ">企业知识编辑";
            }
            catch
            {
                Js.InfoArtMsg(this, "编辑信息出错，请稍候再试或与技术部相关人员联系。");
            }
        }
        else
        {
            try
            {
                // An insert stamps the record with the current user's ID and name from SysAccess.
                knowledge.UserID = base.SysAccess.UserId;
                knowledge.UserName = base.SysAccess.CName;
                int kid = LMS.BFL.Knowledge_EBFL.Instance.AddKnowledge_E(knowledge);
                // Storing the new ID lets btnNo_Click keep editing this same record and lets
                // btnUpload_Click attach files to it.
                txtProductID.Text = kid.ToString(); 
                // Shows the confirm layer. btnYes_Click then starts another blank record, while
                // btnNo_Click stays on this one in edit mode.
                LayerAll.Style.Add("display", "block");
                LayerOKConfirm.Style.Add("display", "block");
                lblNav.Text = ">企业知识编辑";
                btnSelectClas.Enabled = true;
                btnUpload.Enabled = true;
            }
            catch
            {
                Js.InfoArtMsg(this, "添加信息出错，请稍候再试或与技术部相关人员联系。");
            }
        }
    }

    private LMS.Model.Knowledge_E GetKnowledgeFromTextbox()
    {
        LMS.Model.Knowledge_E knowledge = new LMS.Model.Knowledge_E();
        // txtClassID holds the leaf value set by btnSelectClass_Click or the model's ClassID set
        // by InitTextbox; Int32.Parse throws if the text is not numeric.
        knowledge.ClassID = Int32.Parse(Common.ReplaceBadChar(txtClassID.Text.Trim()));
        knowledge.Title = Common.ReplaceBadChar(txtName.Text.Trim());
        knowledge.Content = txtDescription.Value.Trim();
        knowledge.Keyword = "Keyword";
        knowledge.Keyword = Common.ReplaceBadChar( txtKeyWord.Text.Trim());
        return knowledge;
    }

    protected void AspNetPager1_PageChanging(Object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        // The new page number is stored before rebinding so that BindData fetches that page.
        pageIndex = e.NewPageIndex;
        BindData();
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        string strCondition = "";
        string txt = Common.ReplaceBadChar(txtFieldValue.Text.Trim());
        // Empty search text stores an empty condition, which clears any earlier search.
        if (txt != "")
        {
            strCondition = " and {0} like '%{1}%'";
            // Single quotes are doubled so the text stays inside the SQL string literal, e.g. it's
            // becomes it''s.
            string strTemp = txt.Replace("'", "''");
            // Example: field "k.Title" with text "abc" gives " and `k`.`Title` like '%abc%'".
            strCondition = string.Format(strCondition, QuoteFieldName(ddlFieldName.SelectedValue), strTemp);
        }
        // The new condition replaces the stored one rather than adding to it; rblStatus "all" also
        // clears it.
        ViewState["Condition"] = strCondition;
        BindData();
    }

    /// <summary>
    /// Wraps each dot-separated part in backticks and doubles any backtick inside, e.g. "k.Title"
    /// becomes "`k`.`Title`" and "a`b" becomes "`a``b`".
    /// </summary>
    private static string QuoteFieldName(string fieldName)
    {
        string[] parts = fieldName.Split('.');
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i] = "`" + parts[i].Replace("`", "``") + "`";
        }
        return string.Join(".", parts);
    }

    /// <summary>
    /// Opens a blank add form. btnUpload stays disabled until a save puts an ID in txtProductID.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        LMS.Model.Knowledge_E knowledge = new LMS.Model.Knowledge_E();
        InitTextbox(knowledge);
        panelGrid.Visible = false;
        panelAdd_Edit.Visible = true;
        ViewState["isEditing"] = false;
        ViewState["isAdd"] = true;
        btnAddGoOn.Visible = false;
        lblNav.Text = ">企业知识添加";
        ViewState["imgRow"] = false;
        ViewState["urlPath"] = "";
        btnSelectClas.Enabled = true;
        btnUpload.Enabled = false;

    }

    private void InitTextbox(LMS.Model.Knowledge_E knowledge)
    {
        this.lblClassName.Text = knowledge.ClassName;
        this.txtName.Text = knowledge.Title;
        this.txtDescription.Value = knowledge.Content;
        this.txtClassID.Text = knowledge.ClassID.ToString();
        this.txtKeyWord.Text = knowledge.Keyword;
        // The keyword dropdown is rebuilt every time the form is filled.
        InitKeyWordList();
    }

    /// <summary>
    /// Deletes each checked data row by its DataKey, one call per row. If a call throws, the rows
    /// already deleted stay deleted and the failure message is shown.
    /// </summary>
    protected void btnDel_Click(object sender, EventArgs e)
    {
        LMS.Model.Knowledge_E knowledge = new LMS.Model.Knowledge_E();
        try
        {
            foreach (GridViewRow gvr in gvKnowledge.Rows)
            {
                CheckBox ckb = (CheckBox)gvr.FindControl("chkSel");
                if (ckb.Checked && gvr.RowType == DataControlRowType.DataRow)
                {
                    LMS.BFL.Knowledge_EBFL.Instance.DeleteKnowledge_E(int.Parse(gvKnowledge.DataKeys[gvr.RowIndex].Value.ToString()));
                }
            }
            Js.InfoArtMsg(this, "删除成功!", "succeed");
            BindData();
        }
        catch { Js.InfoArtMsg(this, "删除失败!"); }
    }

    protected void gvKnowledge_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#BED4E9'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            int id = Convert.ToInt32(gvKnowledge.DataKeys[e.Row.RowIndex].Value);
            if (e.Row.Cells[e.Row.Cells.Count - 1].Controls.Count > 0)
            {
                // The delete link is taken as Controls[2] of the last cell. The as-cast yields
                // null when that control is not a LinkButton, and the confirm prompt is then
                // skipped.
                LinkButton lb = e.Row.Cells[e.Row.Cells.Count - 1].Controls[2] as LinkButton;
                if (lb != null)
                {
                    lb.Attributes.Add("onclick", "return confirm('您确定要删除吗？');");
                }
            }
            // Reads the user ID from the row's txtUserID box and puts user.UserCName into cell 3,
            // making one service call per data row.
            TextBox txtUserID = (TextBox)e.Row.FindControl("txtUserID");
            SMART_Authority.Model.User user = client.GetUserById(txtUserID.Text);
            e.Row.Cells[3].Text = user.UserCName;
        }
    }

    /// <summary>
    /// Fills the edit panel from the stored record instead of putting the GridView into inline edit
    /// mode.
    /// </summary>
    protected void gvKnowledge_RowEditing(object sender, GridViewEditEventArgs e)
    {
        lblNav.Text = ">企业知识编辑";
        // Set before the lookup, so it stays true even when the record is not found.
        ViewState["isEditing"] = true;
        int id = Convert.ToInt32(gvKnowledge.DataKeys[e.NewEditIndex].Value);
        LMS.Model.Knowledge_E knowledge = LMS.BFL.Knowledge_EBFL.Instance.GetKnowledge_E(id);
        if (knowledge == null)
        {
            
            Js.InfoArtMsg(this, "未找到此信息，重新加载列表以查看此信息是否已经被删除。");
            return;
        }
        else
        {
            txtProductID.Text = id.ToString();
            InitTextbox(knowledge);
            panelGrid.Visible = false;
            panelAdd_Edit.Visible = true;
            btnUpload.Enabled = true ;
            // Lists this record's attachments with type 1, the same type set on
            // KnowledgeAttachment in Page_Load.
            KnowledgeAttachment.BindData(id, 1);

        }
        
    }
    protected void gvKnowledge_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // Handles a row's own delete command. Any exception is reported as the record not being
        // found.
        int id = Convert.ToInt32(gvKnowledge.DataKeys[e.RowIndex].Value);
        try
        {
            LMS.BFL.Knowledge_EBFL.Instance.DeleteKnowledge_E(id);
            BindData();
            panelGrid.Visible = true;
            panelAdd_Edit.Visible = false;
        }
        catch
        {
            Js.InfoArtMsg(this, "未找到此信息，重新加载列表以查看此信息是否已经被删除。");

        }
    }

    /// <summary>
    /// Runs after the filter tree binds; selecting the first node here is what makes the first
    /// BindData call possible.
    /// </summary>
    protected void tree_DataBound(object sender, EventArgs e)
    {
        if (tree.SelectedNode == null && tree.Nodes.Count > 0)
        { tree.Nodes[0].Select(); }
        BindData();
    }


    /// <summary>
    /// Selects the first node in the same way but does not bind the grid.
    /// </summary>
    protected void tree_DataBound1(object sender, EventArgs e)
    {
        if (tree.SelectedNode == null && tree.Nodes.Count > 0)
        { tree.Nodes[0].Select(); }

    }

    protected void tree_SelectedNodeChanged(object sender, EventArgs e)
    {

        BindData();
    }
    protected void tree_SelectedNodeChanged1(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// Walks the tree recursively and appends every leaf below node to strClass; nodes with
    /// children add nothing themselves. Example: a node with child A (leaves 3 and 5) and leaf 7
    /// yields ",3,5,7".
    /// </summary>
    private string classIDs(TreeNode node)//迭代函数
    {

        TreeNodeCollection nodes = node.ChildNodes;
        if (node.ChildNodes.Count == 0) //判断子节点总数是否为0，即是否存在子节点
        {
            this.strClass += "," + node.Value;

        }
        else
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                classIDs(nodes[i]);
            }
        }
        return strClass;
    }

    protected void btnSelectClass_Click(object sender, EventArgs e)
    {
        TreeNode node;
        node = TreeView1.SelectedNode;
        int count = node.ChildNodes.Count;
        // Only a leaf whose value is not -1 can be picked; int.Parse throws for a non-numeric
        // value.
        if (int.Parse(node.Value) == -1 || count > 0)
        {
            Js.InfoArtMsg(this, "请选择叶子节点的类别名称！");
            return;
        }
        // The switch has only a default case, so every accepted leaf takes this path.
        switch (int.Parse(node.Value))
        {
            default:
                this.lblClassName.Text = node.Text;
                this.txtClassID.Text = node.Value;
                // Hiding both layers closes the class-picker overlay.
                LayerAll.Style.Add("display", "none");
                LayerShow.Style.Add("display", "none");
                ddlKeyWord.Visible = true;
                break;
        }
    }
    protected void btnSelectClas_Click(object sender, EventArgs e)
    {
        // Opens the gray layer and the class list with TreeView1's first node preselected.
        // ddlKeyWord stays hidden until btnSelectClass_Click or btnCancel_Click shows it again.
        LayerAll.Style.Add("display", "block");
        LayerShow.Style.Add("display", "");
        TreeView1.Nodes[0].Select();
        ddlKeyWord.Visible = false;
       
    }
    /// <summary>
    /// Does the same reset as btnAdd_Click, except that it does not clear ViewState imgRow and
    /// urlPath.
    /// </summary>
    protected void btnAddGoOn_Click(object sender, EventArgs e)
    {
        LMS.Model.Knowledge_E knowledge = new LMS.Model.Knowledge_E();
        InitTextbox(knowledge);
        panelGrid.Visible = false;
        panelAdd_Edit.Visible = true;
        ViewState["isEditing"] = false;
        ViewState["isAdd"] = true;
        btnAddGoOn.Visible = false;
        lblNav.Text = ">企业知识添加";
        btnSelectClas.Enabled = true;
        btnUpload.Enabled = false;
    }
    /// <summary>
    /// 隐藏灰幕层和选择类型列表
    /// </summary>
    private void hideLayer()
    {
        LayerAll.Style.Add("display", "none");
        LayerShow.Style.Add("display", "none");
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        hideLayer();
        ddlKeyWord.Visible=true;
    }
    protected void btnBatchDel_Click(object sender, EventArgs e)
    {
        // GetBatchID returns "" when nothing is checked, and the method stops before any delete.
        string IDs = GetBatchID();
        if (IDs.Length == 0)
        {
            Js.InfoArtMsg(this, "没有选中任何行。请先勾选要删除的行再按删除按钮。");
            return;
        }
        try
        {
            // IDs is a comma-separated key list such as "4,9".
            LMS.BFL.Knowledge_EBFL.Instance.BatchDeleteKnowledge(IDs);
            BindData();
        }
        catch
        {
            Js.InfoArtMsg(this, "删除数据出错，请稍后再试。");
        }
    }

    private string GetBatchID()
    {
        string IDs = "";
        foreach (GridViewRow gvr in gvKnowledge.Rows)
        {
            CheckBox ckb = (CheckBox)gvr.FindControl("chkSel");
            if (ckb.Checked && gvr.RowType == DataControlRowType.DataRow)
            {
                // Example: checked rows with keys 4 and 9 build ",4,9", which the step below trims
                // to "4,9".
                IDs += "," + gvKnowledge.DataKeys[gvr.RowIndex].Value.ToString();
            }
        }
        if (IDs.Length > 0)
        {
            IDs = IDs.Remove(0, 1);//去掉第一个"，"
        }
        return IDs;
    }
    protected void rblStatus_SelectedIndexChanged(object sender, EventArgs e)
    {
        string strRadio = rblStatus.SelectedValue;
        // "CreateTime" and "ClickRate" change only the sort and keep any search condition. "all"
        // also clears the condition, and any other value does nothing.
        switch (strRadio)
        {
            case "CreateTime":
                this.ViewState["order"] = " order by k.CreateTime desc ";
                BindData();
                break;
            case "ClickRate":
                this.ViewState["order"] = " order by k.ClickRate desc ";
                BindData();
                break;
            case "all":
                this.ViewState["Condition"] = "";
                this.ViewState["order"] = " order by k.CreateTime desc ";
                BindData();
                break;
        }

    }
    /// <summary>
    /// The "yes" answer on the confirm layer after an insert: it hides the layer and starts a new
    /// blank record.
    /// </summary>
    protected void btnYes_Click(object sender, EventArgs e)
    {
        LMS.Model.Knowledge_E knowledge = new LMS.Model.Knowledge_E();
        InitTextbox(knowledge);
        panelGrid.Visible = false;
        panelAdd_Edit.Visible = true;
        ViewState["isEditing"] = false;
        ViewState["isAdd"] = true;
        btnAddGoOn.Visible = false;
        LayerAll.Style.Add("display", "none");
        LayerOKConfirm.Style.Add("display", "none");
        lblNav.Text = ">企业知识添加";
        ViewState["imgRow"] = false;
        ViewState["urlPath"] = "";
        btnSelectClas.Enabled = true;
        btnUpload.Enabled = false;
    }
   
    protected void btnNo_Click(object sender, EventArgs e)
    {
        // The "no" answer switches to edit mode, so the next save updates the record just
        // inserted, whose ID is already in txtProductID.
        ViewState["isEditing"] = true;
        btnAddGoOn.Visible = true;
        LayerAll.Style.Add("display", "none");
        LayerOKConfirm.Style.Add("display", "none");
        lblNav.Text = ">企业知识编辑";
        btnUpload.Enabled = true;
        
    }

    private void InitKeyWordList()
    {
        ddlKeyWord.Items.Clear();
        ddlKeyWord.Items.Add(new ListItem("选择关键字", ""));
        // The placeholder item added first survives DataBind because AppendDataBoundItems is true.
        ddlKeyWord.AppendDataBoundItems = true;
        ddlKeyWord.DataSource = LMS.BFL.Knowledge_EBFL.Instance.GetKnowledge_EKeyWordList();
        ddlKeyWord.DataValueField = "KeyWord";
        ddlKeyWord.DataTextField = "KeyWord";
        ddlKeyWord.DataBind();

        //将关键字下拉菜单和文本框关联
        ddlKeyWord.Attributes["onchange"] = "document.all.txtKeyWord.value = this.value;this.selectedIndex=0";
    }

    protected void btnUpload_Click(object sender, EventArgs e)
    {
        // Rebinds the attachment list for the record whose ID is in txtProductID; Convert.ToInt32
        // throws if that text is not numeric.
        int productID = Convert.ToInt32(txtProductID.Text);
        KnowledgeAttachment.BindData(productID, 1);
       
    }
}
