/*
 * Lets a user with the "KnowledgeTransfer_ESEE" right review submitted knowledge items
 * (Knowledge_P) in a paged grid and turn them into Knowledge_E entries. The first load builds the
 * category tree from XML and lists the items. Editing a row copies the item into the form, into
 * hidden text boxes for its id and user, and loads its attachment list into ViewState. Saving
 * reads that state to create the entry, copy the attachments, set the item's status to 2 and award
 * points. Rejecting sets the status to 3. The two radio buttons choose which list every rebind
 * uses: the filtered list or the top-20 list.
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

using LMS.Model;
using LMS.BFL;
using SMART.Web.Tool;
using System.Collections.Generic;
using SMART_Authority.Model;

/// <summary>
/// 知识管理页面--转化知识,管理员专用
/// </summary>
public partial class Knowledge_KnowledgeTransfer_E : LMS.PageBase
{

    /// <summary>
    /// Redirect with endResponse true stops the request when the right is missing. On the first GET
    /// only, the category XML is fetched once, kept in ViewState["xmlStr"] and given to the tree's
    /// data source. Postbacks keep the grid from control state unless a handler rebinds it.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!base.CheckRight("KnowledgeTransfer_ESEE"))
        {
            Response.Redirect("~/Err_NoRight.aspx", true);
            return;
        }
        if (!Page.IsPostBack)
        {
            string xmlStr = KnowledgeClass_EBFL.Instance.GetKnowledgeClassXML("");
            ViewState["xmlStr"] = xmlStr;
            XmlDataSource2.Data = xmlStr;

            BindData();
        }
    }
    private void BindData()
    {
        BindData("");
    }
    /// <summary>
    /// Fragments are appended, each starting with " and ". The caller's condition is followed by
    /// "k.Status=1" and then by ViewState["Condition"] when it is set. So only items with status 1
    /// are listed, and items set to 2 or 3 by save or reject drop out of this list.
    /// </summary>
    private void BindData(string condition)
    {
        int totalCount;
        int totalPageCount;

        int pageSize = 10;
        string order = string.Empty;

        condition += " and k.Status=1";
        if (ViewState["Condition"]!=null)
        {
            condition += ViewState["Condition"].ToString();
        }
        // Uses 10 rows per page and an empty sort order. pageIndex is the field value, which is 1
        // unless the pager event set it in this request. totalCount drives the pager.
        DataTable ds = Knowledge_PBFL.Instance.GetKnowledgeList(order, condition, pageSize, pageIndex, out totalCount, out totalPageCount);
        gvKnowledge.DataSource = ds;
        gvKnowledge.DataBind();

        myAspNetPager.RecordCount = totalCount;
        myAspNetPager.PageSize = pageSize;
        myAspNetPager.CurrentPageIndex = pageIndex;

        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";

        // Every bind shows the grid and hides the add/edit panel, so a handler that rebinds also
        // closes the form.
        panelGrid.Visible = true;
        panelAdd_Edit.Visible = false;
    }
    /// <summary>
    /// Clears the add/edit flags and rebinds whichever list the radio buttons select, so the grid
    /// matches the mode the user chose.
    /// </summary>
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        panelGrid.Visible = true;
        panelAdd_Edit.Visible = false;
        lblNav.Text = "";
        ViewState["isEditing"] = false;
        ViewState["isAdd"] = false;
        if (rbtnApply.Checked)
        {
            this.BindData();
        }
        else
        {
            this.BindDataTop20();
        }
    }
    /// <summary>
    /// Checks the category label, then the title, then the content, each after ReplaceBadChar and
    /// Trim. Input that is empty after cleaning gets the matching prompt. The category label is
    /// filled only by the tree dialog, so a category must be picked there first.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        
        if (!(string.IsNullOrEmpty(Common.ReplaceBadChar(lblClassName.Text.Trim()))))
        {
            if (!(string.IsNullOrEmpty(Common.ReplaceBadChar(txtName.Text.Trim()))))
            {
                if (!(string.IsNullOrEmpty(Common.ReplaceBadChar(txtDescription.Value.Trim()))))
                {
                    {
                        {
                            Knowledge_E KnowledgeTrans = GetKnowledgeFromTextbox();
                            try
                            {
                                
                                KnowledgeTrans.UserID = txtUserID.Text;
                                KnowledgeTrans.UserName = txtUserName.Text;
                                // The source item id is parsed before AddKnowledge_E. If
                                // txtProductID is not numeric, the code throws before anything is
                                // written.
                                int ProductID = Convert.ToInt32(txtProductID.Text);
                                // The id returned here is the key that each copied attachment row
                                // is linked to.
                                int KnowledgeID = Knowledge_EBFL.Instance.AddKnowledge_E(KnowledgeTrans);
                                // AttachmentDS is the DataSet that GetAttachmentList stored when
                                // the row was opened. btnAdd sets it to null, so a fresh add
                                // copies no attachments.
                                if (ViewState["AttachmentDS"]!=null)
                                {
                                    DataSet ds = (DataSet)ViewState["AttachmentDS"];
                                    if (ds.Tables[0].Rows.Count > 0)
                                    {
                                        Attachment attach = new Attachment();
                                        foreach (DataRow dr in ds.Tables[0].Rows)
                                        {
                                            attach.KnowledgeID = KnowledgeID;
                                            attach.Name = dr["Name"].ToString();
                                            attach.Size = Convert.ToInt32(dr["Size"]);
                                            attach.Address = dr["Address"].ToString();
                                            attach.Type = Convert.ToInt32(dr["Type"]);
                                            AttachmentBFL.Instance.AddAttachment(attach);
                                        }
                                    }
                                }

                                {       //修改Status
                                    // The source item gets status 2. With the Status=1 filter in
                                    // BindData, this removes it from the filtered list.
                                    Knowledge_P KnowledgeProduct = new Knowledge_P();
                                    KnowledgeProduct.ID = ProductID;
                                    KnowledgeProduct.Status = 2;
                                    Knowledge_PBFL.Instance.UpdateKnowledge_PStatus(KnowledgeProduct);
                                    {           //增加积分
                                        // The submitting user from the hidden text boxes gets 5
                                        // points.
                                        Points KnowledgePoints = new Points();
                                        KnowledgePoints.UserID = txtUserID.Text;
                                        KnowledgePoints.UserName = txtUserName.Text;
                                        KnowledgePoints.Point = 5;
                                        PointsBFL.Instance.AddPoints(KnowledgePoints);
                                        if(rbtnApply.Checked)
                                        {
                                            this.BindData();
                                        }
                                        else
                                        {
                                            this.BindDataTop20();
                                        }
                                    }
                                }
                            }
                            catch
                            {
                                // Any exception inside the try shows one generic message and
                                // returns without rebinding the list.
                                Js.InfoArtMsg(this, "添加信息出错，请稍候再试或与技术部相关人员联系。");
                                return;
                            }

                        }

                    }
                }
                else
                {
                    Js.InfoArtMsg(this, "请输入内容。");
                    return;
                }
            }
            else
            {
                Js.InfoArtMsg(this, "请输入标题。");
                return;
            }
        }
        else
        {
            Js.InfoArtMsg(this, "请选择类别名称。");
            return;

        }

    }
    /// <summary>
    /// ClassID comes from txtClassID, which is filled by the tree dialog or InitTextbox. int.Parse
    /// throws if that text is empty or not numeric. Keyword is always the fixed text "Keyword".
    /// </summary>
    private Knowledge_E GetKnowledgeFromTextbox()
    {
        Knowledge_E KnowledgeT = new Knowledge_E();
        KnowledgeT.ClassID = int.Parse(Common.ReplaceBadChar(txtClassID.Text.Trim()));
        KnowledgeT.Title = Common.ReplaceBadChar(txtName.Text.Trim());
        KnowledgeT.Content = Common.ReplaceBadChar(txtDescription.Value.Trim());
        KnowledgeT.Keyword = "Keyword";
        return KnowledgeT;
    }
    /// <summary>
    /// Stores the new page index for this request and rebinds in the current radio mode. Without
    /// this, binding would use page 1.
    /// </summary>
    protected void AspNetPager1_PageChanging(Object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        pageIndex = e.NewPageIndex;
        if (rbtnApply.Checked)
        {
            this.BindData();
        }
        else
        {
            this.BindDataTop20();
        }
    }
    /// <summary>
    /// Fills the form from an empty Knowledge_P and sets the flags to add mode. Clearing
    /// AttachmentDS stops save from copying attachments left over from a row opened earlier.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        Knowledge_P KnowledgeProduct = new Knowledge_P();
        InitTextbox(KnowledgeProduct);
        panelGrid.Visible = false;
        panelAdd_Edit.Visible = true;
        ViewState["isEditing"] = false;
        ViewState["isAdd"] = true;
        lblNav.Text = " > 知识添加";
        ViewState["imgRow"] = false;
        ViewState["urlPath"] = "";
        ViewState["AttachmentDS"] = null;
        btnSelectClas.Enabled = true;
    }
    /// <summary>
    /// Writes the category name to lblClassName_P, not to lblClassName, which save checks. An
    /// opened item still needs a category picked in the tree before it can be saved.
    /// </summary>
    private void InitTextbox(Knowledge_P knowledge)
    {

        lblClassName_P.Text = knowledge.ClassName;

        txtName.Text = knowledge.Title;
        txtDescription.Value = knowledge.Content;
        txtClassID.Text = knowledge.ClassID.ToString();
    }
    /// <summary>
    /// Deletes every checked data row by its DataKey, then rebinds through BindData, the filtered
    /// list, whatever the radio mode is. Any exception ends the loop and shows the failure message.
    /// </summary>
    protected void btnDel_Click(object sender, EventArgs e)
    {
        Knowledge_E assessMode = new Knowledge_E();
        try
        {
            foreach (GridViewRow Row in gvKnowledge.Rows)
            {
                CheckBox cbx = (CheckBox)Row.FindControl("chkSel");

                if (cbx.Checked && Row.RowType == DataControlRowType.DataRow)
                {
                    Knowledge_PBFL.Instance.DeleteKnowledge_P(int.Parse(gvKnowledge.DataKeys[Row.RowIndex].Value.ToString()));
                }
            }
            Js.InfoArtMsg(this, "删除成功!");
            BindData();
        }
        catch
        {
            Js.InfoArtMsg(this, "删除失败!");
        }
    }
    protected void gvKnowledge_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {

            // Before highlighting, the row's color is saved in the browser variable c, and
            // mouseout restores it.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#BED4E9'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            int index = Convert.ToInt32(gvKnowledge.DataKeys[e.Row.RowIndex].Value);

            // The last cell is taken as the delete link and the one before it as the edit link.
            // The confirm prompt is added only when both cells hold a LinkButton.
            if (e.Row.Cells[e.Row.Cells.Count - 1].Controls.Count > 0 && e.Row.Cells[e.Row.Cells.Count - 2].Controls.Count > 0)
            {
                Control control1 = e.Row.Cells[e.Row.Cells.Count - 1].Controls[0];
                LinkButton lbtnDel = control1 as LinkButton;
                Control control2 = e.Row.Cells[e.Row.Cells.Count - 2].Controls[0];
                LinkButton lbtnEdit = control2 as LinkButton;
                Control control3 = e.Row.Cells[0].Controls[1];
                CheckBox lbtnEdit1 = control3 as CheckBox;
                if (lbtnDel != null && lbtnEdit != null)
                {

                    lbtnDel.Attributes.Add("onclick", "return confirm('您确定要删除吗？');");
                }
            }
            // For each data row, the user id is read from the row's hidden txtUserID. Cell 2 is
            // then replaced with the user's display name from the authority service, so there is
            // one service call per row.
            TextBox txtUserID = (TextBox)e.Row.FindControl("txtUserID");
            User user = client.GetUserById(txtUserID.Text);
            e.Row.Cells[2].Text = user.UserCName;
        }
    }
    /// <summary>
    /// Uses the edit row's DataKey as the item id. If the item is gone, the code shows a message
    /// and the grid stays visible. Otherwise the id and user go into hidden text boxes that save,
    /// reject and upload read on later postbacks.
    /// </summary>
    protected void gvKnowledge_RowEditing(object sender, GridViewEditEventArgs e)
    {
        lblNav.Text = " > 知识转化";
        ViewState["isEditing"] = true;
        int index = Convert.ToInt32(gvKnowledge.DataKeys[e.NewEditIndex].Value);
        Knowledge_P KnowledgeProduct = Knowledge_PBFL.Instance.GetKnowledge_P(index);
        if (KnowledgeProduct == null)
        {
            Js.InfoArtMsg(this, "未找到此信息，重新加载列表以查看此信息是否已经被删除。");
            return;
        }
        txtProductID.Text = index.ToString();
        txtUserID.Text = KnowledgeProduct.UserID;
        txtUserName.Text = KnowledgeProduct.UserName;
        InitTextbox(KnowledgeProduct);
        panelGrid.Visible = false;
        panelAdd_Edit.Visible = true;
        GetAttachmentList(index);
    }
    /// <summary>
    /// Deletes the row's item by key and rebinds the filtered list. Any exception shows the
    /// not-found message.
    /// </summary>
    protected void gvKnowledge_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        int index = Convert.ToInt32(gvKnowledge.DataKeys[e.RowIndex].Value);

        try
        {
            Knowledge_PBFL.Instance.DeleteKnowledge_P(index);
            BindData();

            panelGrid.Visible = true;
            panelAdd_Edit.Visible = false;
        }
        catch
        {
            Js.InfoArtMsg(this, "未找到此信息，重新加载列表以查看此信息是否已经被删除。");
        }
    }
    protected void tree_DataBound1(object sender, EventArgs e)
    {

    }
    protected void tree_SelectedNodeChanged1(object sender, EventArgs e)
    {       
    }
    private string strClass = "";
    /// <summary>
    /// Walks the tree depth-first and appends ",value" for each leaf to the strClass field.
    /// Example: a root whose leaves are 3 and 5 gives ",3,5". The field is not reset, so a second
    /// call in the same request adds to the first result.
    /// </summary>
    private string classIDs(TreeNode node)
    {
        TreeNodeCollection childs = node.ChildNodes;

        if (node.ChildNodes.Count == 0)
        {
            strClass = strClass + "," + node.Value;

        }
        else
        {
            for (int count = 0; count < childs.Count; count++)
            {
                classIDs(childs[count]);
            }
        }

        return strClass;
    }
    /// <summary>
    /// Accepts only a leaf node whose value is not -1. Its text and value fill the label and the
    /// hidden class id that save uses, and then the dialog closes.
    /// </summary>
    protected void btnSelectClass_Click(object sender, EventArgs e)
    {
        TreeNode tn = TreeView1.SelectedNode;
        int num = tn.ChildNodes.Count;
        if (int.Parse(tn.Value) == -1 || num > 0)
        {
            Js.InfoArtMsg(this, "请选择叶子节点的类别名称！");
            return;
        }
        lblClassName.Text = tn.Text;
        txtClassID.Text = tn.Value;
        LayerAll.Style.Add("display", "none");
        LayerShow.Style.Add("display", "none");
    }
    /// <summary>
    /// Opens the dialog layers and selects the root node, so SelectedNode is set when the dialog
    /// opens.
    /// </summary>
    protected void btnSelectClas_Click(object sender, EventArgs e)
    {
        LayerAll.Style.Add("display", "block");
        LayerShow.Style.Add("display", "");
        TreeView1.Nodes[0].Select();
    }
    private void hideLayer()
    {
        LayerAll.Style.Add("display", "none");
        LayerShow.Style.Add("display", "none");
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        hideLayer();
    }

    /// <summary>
    /// Joins the keys of the checked data rows and drops the leading comma. Example: rows 4 and 9
    /// give "4,9". No checked rows gives an empty string.
    /// </summary>
    private string GetBatchID()
    {
        string batchIDs = "";
        foreach (GridViewRow Row in gvKnowledge.Rows)
        {
            CheckBox cbx = (CheckBox)Row.FindControl("chkSel");

            if (cbx.Checked && Row.RowType == DataControlRowType.DataRow)
            {
                batchIDs += ("," + gvKnowledge.DataKeys[Row.RowIndex].Value.ToString());
            }
        }
        if (batchIDs.Length > 0)
            batchIDs = batchIDs.Remove(0, 1);
        return batchIDs;
    }


    /// <summary>
    /// Used by gvKnowledge_RowDataBound to turn user ids into names.
    /// </summary>
    AuthorityServiceClient client = new AuthorityServiceClient();
    SMART.Web.Tool.str str = new SMART.Web.Tool.str();
    /// <summary>
    /// Set again to 1 on every request. Only AspNetPager1_PageChanging changes it before a bind.
    /// </summary>
    int pageIndex = 1;
    /// <summary>
    /// Sets the opened item's status to 3, which also removes it from the Status=1 list, and
    /// rebinds in the current mode. No entry, attachments or points are created.
    /// </summary>
    protected void btnNotOK_Click(object sender, EventArgs e)
    {
        Knowledge_P KnowledgeProduct = new Knowledge_P();
        //修改Status
        KnowledgeProduct.ID = Convert.ToInt32(txtProductID.Text);
        KnowledgeProduct.Status = 3;
        Knowledge_PBFL.Instance.UpdateKnowledge_PStatus(KnowledgeProduct);
        if (rbtnApply.Checked)
        {
            this.BindData();
        }
        else
        {
            this.BindDataTop20();
        }
    }
    /// <summary>
    /// Reloads the attachment list for the item whose id is in txtProductID. This also refreshes
    /// AttachmentDS for the next save.
    /// </summary>
    protected void btnUpload_Click(object sender, EventArgs e)
    {
        string id = txtProductID.Text;
        GetAttachmentList(int.Parse(id));
    }
    /// <summary>
    /// Queries attachments by KnowledgeID. The DataSet is kept in ViewState so btnSave_Click can
    /// copy the rows on a later postback. The list container is hidden when there are no rows.
    /// </summary>
    protected void GetAttachmentList(int id)
    {
        string condition = string.Format(" KnowledgeID={0}", id);
        DataSet ds = AttachmentBFL.Instance.GetAttachmentDS(condition);
        ViewState["AttachmentDS"] = ds;
        rptAttachmentList.DataSource = (DataSet)ViewState["AttachmentDS"];
        rptAttachmentList.DataBind();
        if (ds.Tables[0].Rows.Count == 0)
        {
            attatchList.Visible = false;
        }
        else
        {
            attatchList.Visible = true;
        }
    }
    protected void rbtnApply_CheckedChanged(object sender, EventArgs e)
    {
        this.BindData();
    }
    protected void rbtnTop20_CheckedChanged(object sender, EventArgs e)
    {
        this.BindDataTop20();
    }
    /// <summary>
    /// Same paging and panel handling as BindData, but the top-20 query takes no condition, so no
    /// Status filter is applied here.
    /// </summary>
    private void BindDataTop20()
    {
        int totalCount;
        int totalPageCount;

        int pageSize = 10;
        DataTable ds = Knowledge_PBFL.Instance.GetKnowledgeListTop20(pageSize, pageIndex, out totalCount, out totalPageCount);
        gvKnowledge.DataSource = ds;
        gvKnowledge.DataBind();

        myAspNetPager.RecordCount = totalCount;
        myAspNetPager.PageSize = pageSize;
        myAspNetPager.CurrentPageIndex = pageIndex;

        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";

        panelGrid.Visible = true;
        panelAdd_Edit.Visible = false;
    }
}
