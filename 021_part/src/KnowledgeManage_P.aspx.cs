/*
 * Lists the signed-in user's knowledge items for the category chosen in a tree, and switches one
 * page between a paged grid panel and an add/edit panel. Category XML built for the user feeds two
 * XmlDataSources: one behind the filter tree and one behind the category picker, TreeView1.
 * BindData combines the search filter, the user id and the sort order held in ViewState into a
 * condition string, fetches a page of ten rows, and resets the isEditing and isAdd flags. Saving
 * chooses between update and insert from the isEditing flag. The item id is kept in txtProductID,
 * which both the update and the attachment upload read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using LMS.BFL;
using LMS.BSL;
using LMS.Model;
using SMART.Web.Tool;

public partial class Knowledge_KnowledgeManage_P : LMS.PageBase
{
    str str = new str();
    /// <summary>
    /// This field starts at 1 on every request. Only the pager handler changes it before calling
    /// BindData, so any other rebind shows the first page.
    /// </summary>
    int pageIndex = 1;
    /// <summary>
    /// Accumulator shared by the recursive classIDs calls. Its value carries over between those
    /// calls within the same page instance.
    /// </summary>
    string strClass = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        // Attachment type 2 is set on every request. The same type is passed when attachments are
        // bound, both in editing and in upload.
        KnowledgeAttachment.Type = 2;
        // The client-side CheckSelect function must return true for the batch-delete postback to
        // go ahead.
        btnBatchDel.Attributes.Add("onclick", "return CheckSelect();");
        if (!IsPostBack)
        {
            if (Request.QueryString["numfos"] != null)
            {
                if (Request.QueryString["numfos"] == "1")
                {
                    lblnum.Text = "系统首页 > 个人知识";
                }
                else if (Request.QueryString["numfos"] == "2")
                {
                    lblnum.Text = "我的知识库 > 我的知识";
                }
            }
            // One category XML string feeds both trees and is also kept in ViewState under
            // "xmlStr".
            string xmlstr = KnowledgeClass_PBSL.Instance.GetKnowledgeClassXML(base.SysAccess.UserId);
            XmlDataSource1.Data = xmlstr;
            ViewState["xmlStr"] = xmlstr;
            XmlDataSource2.Data = xmlstr;
        }
    }

    private void BindData()
    {
        BindData("");
    }

    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindData(string condition)
    {
        int recordCount;
        int pageCount;
        int pageSize = 10;
        // The tree must already have a selected node; the handlers that call this method select
        // the first node first. A value of zero or less leaves classID empty.
        int value = int.Parse(tree.SelectedNode.Value);
        string classID = string.Empty;
        if (value > 0)
        {
            int childCount = tree.SelectedNode.ChildNodes.Count;
            if (childCount == 0)
            {
                classID = tree.SelectedNode.Value;
            }
            else
            {
                // For a node with children, the leaf ids below it are gathered. For example,
                // leaves 4 and 9 give ",4,9", which becomes "4,9" once the first character is
                // removed.
                classID = classIDs(tree.SelectedNode).Remove(0, 1);
            }
        }



        // The condition is built in a fixed order: the stored search filter, the user filter, then
        // the sort. For example, " and <field> like '%x%'" + " and k.UserID=12" + " order by
        // k.CreateTime desc ".
        if (ViewState["Condition"] != null)
        {
            condition += ViewState["Condition"].ToString();
        }
        // 判断所有知识还是个人知识
        condition += string.Format(" and k.UserID={0}", base.SysAccess.UserId);
        //排序
        if (ViewState["order"] == null)
        {
            condition += " order by k.CreateTime desc ";
        }
        else
        {
            condition += ViewState["order"].ToString();
        }

        // Returns only the rows for pageIndex, at ten per page, and sets recordCount through the
        // out parameter for the pager.
        DataTable dt = Knowledge_PBFL.Instance.GetKnowledgeList(classID, condition, pageSize, pageIndex, out recordCount, out pageCount);
        gvKnowledge.DataSource = dt;
        gvKnowledge.DataBind();


        // The pager is updated on every bind so that its total and current page match the page
        // that was fetched.
        myAspNetPager.RecordCount = recordCount;
        myAspNetPager.PageSize = pageSize;
        myAspNetPager.CurrentPageIndex = pageIndex;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";

        //显示列表隐藏管理面板
        panelGrid.Visible = true;
        panelAdd_Edit.Visible = false;

        // Clearing these flags means that a Save after a plain rebind goes down the insert path
        // unless RowEditing sets isEditing again.
        ViewState["isEditing"] = false;
        ViewState["isAdd"] = false;
    }

    /// <summary>
    /// 返回列表
    /// </summary>
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        // BindData needs a selected node, so one is chosen here whenever the tree has nodes but
        // none is selected.
        if ((tree.SelectedNode == null) && (tree.Nodes.Count > 0))
        {
            tree.Nodes[0].Select();
        }
        //显示列表隐藏管理面板
        panelGrid.Visible = true;
        panelAdd_Edit.Visible = false;

        ViewState["isEditing"] = false;
        ViewState["isAdd"] = false;
        lblNav.Text = "";
        BindData();
    }

    /// <summary>
    /// 保存
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // The title is validated after ReplaceBadChar, which is the same cleaning
        // GetKnowledgeFromTextbox applies to the stored title.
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

        // The category comes from ddlClass, and Publish is converted from the radio value.
        LMS.Model.Knowledge_P modelKnowledge = GetKnowledgeFromTextbox();
        //更新
        if (Convert.ToBoolean(ViewState["isEditing"]))
        {
            try
            {
                //手工添加上编辑行的产品ID
                modelKnowledge.ID = int.Parse(txtProductID.Text);
                // The id comes from txtProductID, which RowEditing or an earlier insert filled in.
                Knowledge_PBFL.Instance.UpdateKnowledge_P(modelKnowledge);
                Js.InfoArtMsg(this, "更新成功。", "succeed");
                btnAddGoOn.Visible = true;
            }
            catch
            {
                Js.InfoArtMsg(this, "编辑信息出错，请稍候再试或与技术部相关人员联系。", "error");

                return;
            }
        }
        else//插入
        {
            try
            {
                modelKnowledge.UserID = base.SysAccess.UserId;
                modelKnowledge.UserName = base.SysAccess.CName;
                // isEditing is not changed on insert, so pressing Save again on the same form goes
                // down this insert branch again.
                int knowledgeID = Knowledge_PBFL.Instance.AddKnowledge_P(modelKnowledge);
                // Keeping the new id here is what lets btnUpload bind attachments to the record
                // that was just created.
                txtProductID.Text = knowledgeID.ToString();
                Js.InfoArtMsg(this, "新增成功！", "succeed");
                ddlKeyWord.Visible = false;
                btnUpload.Enabled = true;
            }
            catch
            {
                Js.InfoArtMsg(this, "添加信息出错，请稍候再试或与技术部相关人员联系。", "error");
                return;
            }
        }
    }
    /// <summary>
    /// 获取知识信息
    /// </summary>
    /// <returns>知识model</returns>
    private LMS.Model.Knowledge_P GetKnowledgeFromTextbox()
    {
        LMS.Model.Knowledge_P knowledge = new LMS.Model.Knowledge_P();
        knowledge.ClassID = Convert.ToInt32(ddlClass.SelectedValue);
        knowledge.Title = Common.ReplaceBadChar(txtName.Text.Trim());
        knowledge.Content = txtDescription.Value.Trim();
        knowledge.Keyword = Common.ReplaceBadChar(txtKeyWord.Text.Trim());
        // The radio value "1" gives true and "0" gives false, the reverse of the mapping
        // InitTextbox uses when it fills the form.
        knowledge.Publish = Convert.ToBoolean(int.Parse(rblPublish.SelectedValue));

        return knowledge;
    }

    /// <summary>
    /// 分页
    /// </summary>
    protected void AspNetPager1_PageChanging(Object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        // The page number is stored in the field before binding because BindData reads pageIndex,
        // not the event arguments.
        pageIndex = e.NewPageIndex;
        BindData();
    }

    /// <summary>
    /// 搜索
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        string condition = "";
        string fieldValue = Common.ReplaceBadChar(txtFieldValue.Text.Trim());
        if (fieldValue != "")
        {
            // The field name comes from ddlFieldName. Single quotes in the value are doubled, so
            // O'Neil becomes " and <field> like '%O''Neil%'".
            condition = " and {0} like '%{1}%'";
            string fieldvalue1 = fieldValue.Replace("'", "''");
            condition = string.Format(condition, ddlFieldName.SelectedValue, fieldvalue1);
        }

        // The filter is kept in ViewState so that paging, sorting and tree changes keep applying
        // it. An empty search stores "" and clears it.
        ViewState["Condition"] = condition;

        BindData();
    }

    /// <summary>
    /// 新增
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        DataSet ds = KnowledgeClass_PBFL.Instance.GetKnowledgeClass_PDS(base.SysAccess.UserId);
        // Adding needs at least one personal category, because ddlClass is filled from this same
        // list.
        if (ds.Tables[0].Rows.Count <= 0)
        {
            Js.InfoArtMsg(this, "请先添加个人分类。");
            return;
        }
        //show管理，hide列表
        Knowledge_P model = new Knowledge_P();
        // A fresh model fills the form with empty or default values and also rebuilds both
        // drop-down lists.
        InitTextbox(model);

        panelGrid.Visible = false;
        panelAdd_Edit.Visible = true;
        ViewState["isEditing"] = false;
        ViewState["isAdd"] = true;
        btnAddGoOn.Visible = false;
        ViewState["imgRow"] = false;
        ViewState["urlPath"] = "";
        // Upload stays disabled until a save stores an id in txtProductID.
        btnUpload.Enabled = false;
        panelAttachment.Visible = false;
        lblNav.Text = "个人知识添加";
    }

    /// <summary>
    /// 初始化文本框
    /// </summary>
    private void InitTextbox(LMS.Model.Knowledge_P knowledge)
    {
        //初始化关键字、知识类别
        InitKeyWordList();
        // The category list is cleared first because AppendDataBoundItems would otherwise add the
        // bound items again after the old ones.
        InitClassList();

        txtName.Text = knowledge.Title;
        txtDescription.Value = knowledge.Content;
        txtClassID.Text = knowledge.ClassID.ToString();
        txtKeyWord.Text = knowledge.Keyword;
        rblPublish.SelectedValue = knowledge.Publish ? "1" : "0";
    }

    /// <summary>
    /// 删除
    /// </summary>
    protected void btnDel_Click(object sender, EventArgs e)
    {
        // Deletes the checked rows one at a time. If a delete throws, the loop stops, rows already
        // deleted stay deleted, and the failure message is shown without a rebind.
        Knowledge_P model = new Knowledge_P();
        try
        {
            CheckBox chk;
            foreach (GridViewRow gr in gvKnowledge.Rows)
            {
                chk = (CheckBox)gr.FindControl("chkSel");
                if (chk.Checked && gr.RowType == DataControlRowType.DataRow)
                {
                    Knowledge_PBFL.Instance.DeleteKnowledge_P(int.Parse(gvKnowledge.DataKeys[gr.RowIndex].Value.ToString()));
                }
            }

            Js.InfoArtMsg(this, "删除成功!", "succeed");
            BindData();
        }
        catch
        {
            Js.InfoArtMsg(this, "删除失败!", "error");
        }
    }

    /// <summary>
    /// 按鼠标滑过事件改变背景颜色，并在删除按钮上添加删除提示框
    /// </summary>
    protected void gvKnowledge_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        //为控件添加鼠标滑过颜色变化特效
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The row's earlier background color is saved in the script variable c so that
            // mouseout can restore it.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#BED4E9'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            if (e.Row.Cells[e.Row.Cells.Count - 1].Controls.Count > 0)
            {
                // The delete confirmation is attached to the control at index 2 of the last cell,
                // provided it is a LinkButton.
                LinkButton btn = e.Row.Cells[e.Row.Cells.Count - 1].Controls[2] as LinkButton;
                if (btn != null)
                {
                    btn.Attributes.Add("onclick", "return confirm('您确定要删除吗？');");
                }
            }
        }
    }

    /// <summary>
    /// 编辑前的设置。行内编辑设置。
    /// </summary>
    protected void gvKnowledge_RowEditing(object sender, GridViewEditEventArgs e)
    {
        // The flag is set before the lookup, so when the item is not found the method returns with
        // isEditing still true.
        ViewState["isEditing"] = true;

        int id = Convert.ToInt32(gvKnowledge.DataKeys[e.NewEditIndex].Value);
        LMS.Model.Knowledge_P knowledge = Knowledge_PBFL.Instance.GetKnowledge_P(id);
        if (knowledge == null)
        {
            Js.InfoArtMsg(this, "未找到此信息，重新加载列表以查看此信息是否已经被删除。");
            return;
        }

        //将当前编辑的产品记录ID注册为页面级的产品ID,方便后面保存处能够读取出编辑行的ID
        txtProductID.Text = id.ToString();

        InitTextbox(knowledge);
        // The category is selected after InitTextbox has rebuilt ddlClass, so the item's ClassID
        // can be found among the new list items.
        ddlClass.SelectedValue = knowledge.ClassID.ToString();

        //显示管理面板、隐藏列表
        panelGrid.Visible = false;
        panelAdd_Edit.Visible = true;

        btnUpload.Enabled = true;
        // Attachments for this item are loaded with type 2, the same type set in Page_Load.
        KnowledgeAttachment.BindData(id, 2);
        panelAttachment.Visible = true;

        lblNav.Text = "个人知识编辑";
    }

    /// <summary>
    /// 删除知识
    /// </summary>
    protected void gvKnowledge_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        int id = Convert.ToInt32(gvKnowledge.DataKeys[e.RowIndex].Value);
        try
        {
            // After the delete, the rebind returns the grid to the first page, because pageIndex
            // is 1 at this point.
            Knowledge_PBFL.Instance.DeleteKnowledge_P(id);
            //显示列表隐藏管理面板
            BindData();
            panelGrid.Visible = true;
            panelAdd_Edit.Visible = false;
        }
        catch
        {
            Js.InfoArtMsg(this, "未找到此信息，重新加载列表以查看此信息是否已经被删除。", "error");
        }
    }

    /// <summary>
    /// 树变化事件
    /// </summary>
    protected void tree_DataBound(object sender, EventArgs e)
    {
        // Makes sure a node is selected before BindData reads tree.SelectedNode.Value.
        if ((tree.SelectedNode == null) && (tree.Nodes.Count > 0))
        {
            tree.Nodes[0].Select();
        }
        BindData();
    }
    protected void tree_DataBound1(object sender, EventArgs e)
    {
        // Selects the first node when none is selected; this handler does not bind the grid.
        if ((tree.SelectedNode == null) && (tree.Nodes.Count > 0))
        {
            tree.Nodes[0].Select();
        }
    }
    protected void tree_SelectedNodeChanged(object sender, EventArgs e)
    {
        BindData();
    }
    protected void tree_SelectedNodeChanged1(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// A leaf appends ",value" to strClass, while a branch recurses into each child. For a node
    /// with children 2 and 3, where 3 has child 5, the result is ",2,5".
    /// </summary>
    private string classIDs(TreeNode node)
    {
        TreeNodeCollection nodes = node.ChildNodes;
        if (node.ChildNodes.Count == 0)
        {
            strClass += "," + node.Value;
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

    /// <summary>
    /// 选择类别
    /// </summary>
    protected void btnSelectClass_Click(object sender, EventArgs e)
    {
        TreeNode node = TreeView1.SelectedNode;
        int childCount = node.ChildNodes.Count;
        // Only leaf categories can be picked. A value of -1 or any node with children is rejected.
        if (int.Parse(node.Value) == -1 || childCount > 0)
        {
            Js.InfoArtMsg(this, "请选择叶子节点的类别名称！");
            return;
        }
        txtClassID.Text = node.Value;
        LayerAll.Style.Add("display", "none");
        LayerShow.Style.Add("display", "none");
        ddlKeyWord.Visible = true;

    }
    protected void btnSelectClas_Click(object sender, EventArgs e)
    {
        LayerAll.Style.Add("display", "block");
        LayerShow.Style.Add("display", "");
        // Opening the picker selects the first node, so TreeView1 must have at least one node
        // here.
        TreeView1.Nodes[0].Select();
        // The keyword list is hidden while the layer is open and shown again by the select and
        // cancel handlers.
        ddlKeyWord.Visible = false;
    }

    /// <summary>
    /// 继续下一项操作。写这个函数的作用在于当用户刚保存完，光标还在编辑状态，避免发生错误，操作前转换为插入状态
    /// </summary>
    protected void btnAddGoOn_Click(object sender, EventArgs e)
    {
        //show管理，hide列表
        Knowledge_P model = new Knowledge_P();
        // Switches the form back to insert mode after a save, so the next Save creates a new
        // record and does not update the previous one.
        InitTextbox(model);

        panelGrid.Visible = false;
        panelAdd_Edit.Visible = true;
        ViewState["isEditing"] = false;
        ViewState["isAdd"] = true;
        btnAddGoOn.Visible = false;
        btnUpload.Enabled = false;
        lblNav.Text = "个人知识添加";
    }
    private void hideLayer()
    {
        LayerAll.Style.Add("display", "none");
        LayerShow.Style.Add("display", "none");
    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {
        hideLayer();
        ddlKeyWord.Visible = true;
    }

    /// <summary>
    /// 删除选中行
    /// </summary>
    protected void btnBatchDel_Click(object sender, EventArgs e)
    {
        // Returns the checked ids as a comma-separated list, such as "3,7". An empty result stops
        // the batch delete before any call is made.
        string ids = GetBatchID();
        if (ids.Length == 0)
        {
            Js.InfoArtMsg(this, "没有选中任何行。请先勾选要删除的行再按删除按钮。");
            return;
        }
        try
        {
            // The whole comma-separated id list is passed in a single call.
            Knowledge_PBFL.Instance.BatchDeleteKnowledge(ids);
            BindData();
        }
        catch
        {
            Js.InfoArtMsg(this, "删除数据出错，请稍后再试。", "error");
        }
    }

    private string GetBatchID()
    {
        string ids = "";
        CheckBox chk;
        foreach (GridViewRow gr in gvKnowledge.Rows)
        {
            chk = (CheckBox)gr.FindControl("chkSel");
            if (chk.Checked && gr.RowType == DataControlRowType.DataRow)
            {
                // Each checked data row adds ",id". The leading comma is removed below, so keys 3
                // and 7 give "3,7".
                ids += "," + gvKnowledge.DataKeys[gr.RowIndex].Value.ToString();
            }
        }
        if (ids.Length > 0)
        {
            ids = ids.Remove(0, 1);
        }
        return ids;

    }

    /// <summary>
    /// 查询所有知识、个人知识
    /// </summary>
    protected void rblStatus_SelectedIndexChanged(object sender, EventArgs e)
    {
        string rdo = rblStatus.SelectedValue.ToString();

        // Only these three values change the list. "all" also clears the stored search filter, and
        // any other value does nothing.
        switch (rdo)
        {
            // 1-最新发布
            case "CreateTime":
                ViewState["order"] = " order by k.CreateTime desc ";
                BindData();
                break;
            // 2-点击率最高
            case "ClickRate":
                ViewState["order"] = " order by k.ClickRate desc ";
                BindData();
                break;
            // 0-所有知识
            case "all":
                //所有知识时要清空查询条件
                ViewState["Condition"] = "";
                ViewState["order"] = " order by k.CreateTime desc ";
                BindData();
                break;
        }
    }

    /// <summary>
    /// 新增按钮，确认层是
    /// </summary>
    protected void btnYes_Click(object sender, EventArgs e)
    {
        //show管理，hide列表
        LMS.Model.Knowledge_P model = new LMS.Model.Knowledge_P();
        InitTextbox(model);

        panelGrid.Visible = false;
        panelAdd_Edit.Visible = true;
        ViewState["isEditing"] = false;
        ViewState["isAdd"] = true;
        btnAddGoOn.Visible = false;
        LayerAll.Style.Add("display", "none");
        LayerOKConfirm.Style.Add("display", "none");
        ViewState["imgRow"] = false;
        ViewState["urlPath"] = "";
        ddlKeyWord.Visible = true;
        btnUpload.Enabled = false;
    }

    protected void btnNo_Click(object sender, EventArgs e)
    {
        // Choosing No keeps the form in update mode for the current txtProductID, with upload and
        // continue-add enabled.
        ViewState["isEditing"] = true;
        btnAddGoOn.Visible = true;
        LayerAll.Style.Add("display", "none");
        LayerOKConfirm.Style.Add("display", "none");
        ddlKeyWord.Visible = true;
        btnUpload.Enabled = true;
    }

    /// <summary>
    /// 初始化关键字
    /// </summary>
    private void InitKeyWordList()
    {
        ddlKeyWord.Items.Clear();
        // The placeholder has an empty value, and AppendDataBoundItems keeps it ahead of the bound
        // keywords.
        ddlKeyWord.Items.Add(new ListItem("选择关键字", ""));
        ddlKeyWord.AppendDataBoundItems = true;
        ddlKeyWord.DataSource = Knowledge_PBFL.Instance.GetKnowledge_PKeyWordList();
        ddlKeyWord.DataValueField = "KeyWord";
        ddlKeyWord.DataTextField = "KeyWord";
        ddlKeyWord.DataBind();
        // Picking a keyword copies it into txtKeyWord and resets the list to the placeholder, so
        // the same keyword can be picked again.
        ddlKeyWord.Attributes["onchange"] = "document.all.txtKeyWord.value = this.value;this.selectedIndex=0";
    }

    /// <summary>
    /// 初始化知识类别
    /// </summary>
    private void InitClassList()
    {
        ddlClass.Items.Clear();
        ddlClass.AppendDataBoundItems = true;
        ddlClass.DataSource = KnowledgeClass_PBFL.Instance.GetKnowledgeClass_PDS(base.SysAccess.UserId);
        ddlClass.DataValueField = "ID";
        ddlClass.DataTextField = "ClassName";
        ddlClass.DataBind();
    }

    /// <summary>
    /// 状态转换
    /// </summary>
    protected string TransferStatus(int status)
    {
        // Status 1, 2 and 3 map to display labels; 0 and any other value give an empty string.
        string strStatus = string.Empty;
        switch (status)
        {
            case 0:
                strStatus = "";
                break;
            case 1:
                strStatus = "申请中";
                break;
            case 2:
                strStatus = "同意";
                break;
            case 3:
                strStatus = "不同意";
                break;
            default:
                break;
        }
        return strStatus;
    }

    /// <summary>
    /// 新增附件按钮
    /// </summary>
    protected void btnUpload_Click(object sender, EventArgs e)
    {
        // txtProductID must hold an id, set either by RowEditing or by a successful insert, before
        // attachments can be bound.
        int id = Convert.ToInt32(txtProductID.Text);
        KnowledgeAttachment.BindData(id, 2);
        panelAttachment.Visible = true;
    }

}
