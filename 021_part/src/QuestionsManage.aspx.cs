/*
 * Admin page for questions: a class tree filters a paged grid, a search box and a status radio
 * list narrow it further, and one panel serves both adding and editing. Page_Load checks the
 * viewing right on first load and feeds the same class XML to both trees. Binding the left tree
 * fires tree_DataBound, which selects the first node and calls BindData. BindData gathers the leaf
 * class IDs under the selected node, appends the filter kept in ViewState["Condition"], loads one
 * page and switches back to the grid with the edit and add flags cleared. ViewState["isEditing"]
 * decides whether btnSave_Click updates or inserts. After an insert, a confirmation layer lets the
 * user start a new add (btnYes) or keep editing the saved record (btnNo).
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

using LMS.BFL;
using LMS.Model;
using SMART.Web.Tool;
using System.Collections.Generic;

public class Knowledge_QuestionsManage_Admin : LMS.PageBase, System.Web.SessionState.IRequiresSessionState
{
    SMART.Web.Tool.str str = new SMART.Web.Tool.str();
    protected System.Web.UI.HtmlControls.HtmlHead Head1;
    protected System.Web.UI.WebControls.DropDownList ddlFieldName;
    protected System.Web.UI.WebControls.TextBox txtFieldValue;
    protected System.Web.UI.WebControls.Button btnSearch;
    protected System.Web.UI.WebControls.RadioButtonList rblStatus;
    protected System.Web.UI.WebControls.Button btnBatchDel;
    protected System.Web.UI.WebControls.TreeView tree;
    protected System.Web.UI.WebControls.XmlDataSource XmlDataSource1;
    protected System.Web.UI.HtmlControls.HtmlTableCell ClassArea;
    protected System.Web.UI.WebControls.GridView gvQuestion;
    protected Wuqi.Webdiyer.AspNetPager myAspNetPager;
    protected System.Web.UI.WebControls.Panel panelGrid;
    protected System.Web.UI.WebControls.Label lblNav;
    protected System.Web.UI.WebControls.Button btnSave;
    protected System.Web.UI.WebControls.Button btnAddGoOn;
    protected System.Web.UI.WebControls.Button btnReturn;
    protected System.Web.UI.WebControls.Label lblClassName;
    protected System.Web.UI.WebControls.Button btnSelectClas;
    protected System.Web.UI.WebControls.TextBox txtName;
    protected System.Web.UI.WebControls.TextBox txtDescription;
    protected System.Web.UI.WebControls.Panel panelAdd_Edit;
    protected System.Web.UI.WebControls.TreeView TreeView1;
    protected System.Web.UI.WebControls.XmlDataSource XmlDataSource2;
    protected System.Web.UI.WebControls.Button btnSelectClass;
    protected System.Web.UI.WebControls.Button btnCancel;
    protected System.Web.UI.HtmlControls.HtmlGenericControl LayerShow;
    protected System.Web.UI.WebControls.Button btnYes;
    protected System.Web.UI.WebControls.Button btnNo;
    protected System.Web.UI.HtmlControls.HtmlGenericControl LayerOKConfirm;
    protected System.Web.UI.HtmlControls.HtmlGenericControl LayerAll;
    protected System.Web.UI.WebControls.TextBox txtClassID;
    protected System.Web.UI.WebControls.TextBox txtProductID;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected new System.Web.Profile.DefaultProfile Profile { get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; } }
    /// <summary>
    /// Starts at 1 on every request. Only the pager event changes it, so any other rebind shows
    /// page 1.
    /// </summary>
    private int pageIndex = 1;

    /// <summary>
    /// Accumulator for classIDs. It starts empty for each request, and every call appends to
    /// whatever earlier calls in the same request left.
    /// </summary>
    private string strClass = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        // The batch delete posts back only when the client-side CheckSelect function returns true.
        btnBatchDel.Attributes.Add("onclick", "return CheckSelect();");

        if (!IsPostBack)
        {
            // Redirect ends the response, so users without the right never reach the tree binding
            // below.
            if (!CheckRight("QuestionsManage_AdminSEE"))
                Response.Redirect("~/Err_NoRight.aspx");
            
            // The same XML feeds the grid's filter tree and the class picker tree, and a copy is
            // kept in ViewState.
            string xmlStr = KnowledgeClass_EBFL.Instance.GetKnowledgeClassXML("");
            XmlDataSource1.Data = xmlStr;
            ViewState["xmlStr"] = xmlStr;
            XmlDataSource2.Data = xmlStr;
        }
    }
    private void BindData()
    {
        BindData("");
    }
    /// <summary>
    /// Requires tree.SelectedNode to be set, so callers select the first node beforehand when none
    /// is selected. For a positive class ID, a leaf passes its own ID, and a branch passes its leaf
    /// IDs: a node with leaves 7 and 9 gives ",7,9" from classIDs, which becomes "7,9" once the
    /// leading comma is removed.
    /// </summary>
    private void BindData(string condition)
    {
        int recordCount = 0, pageCount = 0;        
        int pageSize = 10; 
        int  classID =int.Parse(tree.SelectedNode.Value); 
        string productClassIDs = string.Empty;
        if (classID > 0)
        {  
            int count = tree.SelectedNode.ChildNodes.Count; 

            if (count == 0)
            {
                productClassIDs = tree.SelectedNode.Value;
            }
            else
            {
                productClassIDs = classIDs(tree.SelectedNode).Remove(0, 1);
            }            
        }

        // The stored search or status filter is appended after the caller's condition.
        if (ViewState["Condition"] != null)
        {
            condition += ViewState["Condition"].ToString();
        }

        DataTable dt = QuestionsBFL.Instance.GetQuestionsList(productClassIDs, condition, pageSize, pageIndex, out recordCount, out pageCount);

        gvQuestion.DataSource = dt;
        gvQuestion.DataBind();
        myAspNetPager.RecordCount = recordCount;
        myAspNetPager.PageSize = pageSize;
        myAspNetPager.CurrentPageIndex = pageIndex;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        panelGrid.Visible = true;
        panelAdd_Edit.Visible = false;
        // Every rebind ends in list mode, so any pending add or edit state is dropped.
        ViewState["isEditing"] = false;
        ViewState["isAdd"] = false;
    }

    protected void btnReturn_Click(object sender, EventArgs e)
    {
        // Makes sure a node is selected before BindData reads it.
        if (tree.SelectedNode == null && tree.Nodes.Count > 0)
        {
            tree.Nodes[0].Select();
        }
        panelGrid.Visible = true;
        panelAdd_Edit.Visible = false;
        ViewState["isEditing"] = false;
        ViewState["isAdd"] = false;
        BindData();
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        // Each field is checked after ReplaceBadChar, so input that cleans down to nothing is
        // rejected.
        if (string.IsNullOrEmpty(Common.ReplaceBadChar(lblClassName.Text.Trim())))
        {
            js.MessageBox(this, "请选择类别名称。");
            return;
        }
        if (string.IsNullOrEmpty(Common.ReplaceBadChar(txtName.Text.Trim())))
        {
            js.MessageBox(this, "请输入标题。");
            return;
        }
        if (string.IsNullOrEmpty(Common.ReplaceBadChar(txtDescription.Text.Trim())))
        {
            js.MessageBox(this, "请输入内容。");
            return;
        }

        Questions questions = GetQuestionsFromTextbox();
        if (Convert.ToBoolean(ViewState["isEditing"]))
        {
            try
            {
                // txtProductID holds the record ID, set either by gvQuestion_RowEditing or after
                // an insert.
                questions.ID = new int?(int.Parse(txtProductID.Text));
                QuestionsBFL.Instance.UpdateQuestions(questions);
                js.MessageBox(this, "更新成功。");
                btnAddGoOn.Visible = true;
                lblNav.Text = "问题编辑";
            }
            catch
            {
                js.MessageBox(this, "编辑信息出错，请稍候再试或与技术部相关人员联系。");
            }
        }
        else
        {
            try
            {
                questions.UserID = SysAccess.UserId;
                questions.UserName = SysAccess.CName;
                QuestionsBFL.Instance.AddQuestions(questions);
                // The ID the entity carries after AddQuestions is kept, so that btnNo can switch
                // the form to editing this same record.
                txtProductID.Text = questions.ID.ToString();
                // Shows the overlay with the add-another confirmation, which btnYes or btnNo then
                // closes.
                LayerAll.Style.Add("display", "block");
                LayerOKConfirm.Style.Add("display", "block");
                lblNav.Text = "问题编辑";
            }
            catch
            {
                js.MessageBox(this, "添加信息出错，请稍候再试或与技术部相关人员联系。");
            }
        }
    }

    /// <summary>
    /// int.Parse throws when txtClassID is empty or not a number. txtClassID is filled together
    /// with lblClassName by btnSelectClass_Click or InitTextbox. The Keyword field always gets the
    /// same fixed text.
    /// </summary>
    private Questions GetQuestionsFromTextbox()
    {
        Questions questions = new Questions();
        questions.ClassID =int.Parse(Common.ReplaceBadChar( txtClassID.Text.Trim()));
        questions.Title = Common.ReplaceBadChar(txtName.Text.Trim());
        questions.Content = Common.ReplaceBadChar(txtDescription.Text.Trim());
        questions.Keyword = "Keyword";
        return questions;
    }
  
    /// <summary>
    /// The only place pageIndex changes before a rebind.
    /// </summary>
    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    { 
        pageIndex = e.NewPageIndex; 
        BindData();
    }
    /// <summary>
    /// Builds a clause such as " and Title like '%abc%'" from the chosen field and the cleaned
    /// value, with single quotes doubled (O'Neil becomes O''Neil). An empty box stores an empty
    /// filter. Either way the status filter in the same ViewState key is replaced.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {

        string condition = "";
        string fieldValue = Common.ReplaceBadChar(txtFieldValue.Text.Trim());
        if (fieldValue != "")
        {
            condition = " and {0} like '%{1}%'";
            string fNewValue = fieldValue.Replace("'", "''");
            condition = string.Format(condition, ddlFieldName.SelectedValue, fNewValue);

        }
        ViewState["Condition"] = condition;
        BindData();
    }

    /// <summary>
    /// Called with a new Questions object to blank the form, and with a loaded one to fill it for
    /// editing.
    /// </summary>
    private void InitTextbox(Questions questions)
    {
        lblClassName.Text = questions.ClassName;     
        txtName.Text = questions.Title;
        txtDescription.Text = questions.Content; 
        txtClassID.Text = questions.ClassID.ToString();
    }
    /// <summary>
    /// Deletes each checked data row one call at a time. If a call throws, the rows already deleted
    /// stay deleted and the grid is not rebound.
    /// </summary>
    protected void btnDel_Click(object sender, EventArgs e)
    {
        Questions entity = new Questions();        
        try
        {                      
                foreach (GridViewRow gvr in gvQuestion.Rows)                 
                {
                    CheckBox chkSel = (CheckBox)gvr.FindControl("chkSel");
                    if (chkSel.Checked == true && gvr.RowType == DataControlRowType.DataRow)
                    {
                         QuestionsBFL.Instance.DeleteQuestions(int.Parse(gvQuestion.DataKeys[gvr.RowIndex].Value.ToString()));
                    }
                }
            
            js.MessageBox(this, "删除成功!");           
            BindData();
        }
        catch
        {
            js.MessageBox(this, "删除失败!");
        }
    }
    /// <summary>
    /// Adds a hover highlight and a confirm prompt on the delete link. The last cell is taken as
    /// the delete link and the next-to-last as the edit link.
    /// </summary>
    protected void gvQuestion_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#BED4E9'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            int ID = Convert.ToInt32(gvQuestion.DataKeys[e.Row.RowIndex].Value);
           
            if (e.Row.Cells[e.Row.Cells.Count - 1].Controls.Count > 0 && e.Row.Cells[e.Row.Cells.Count - 2].Controls.Count > 0)
            {
                LinkButton lkbDel = e.Row.Cells[e.Row.Cells.Count - 1].Controls[0] as LinkButton;
                LinkButton lkbEdit = e.Row.Cells[e.Row.Cells.Count - 2].Controls[0] as LinkButton;
                CheckBox chkSel = e.Row.Cells[0].Controls[1] as CheckBox;
                if (lkbDel != null && lkbEdit != null)
                {
                    lkbDel.Attributes.Add("onclick", "return confirm('您确定要删除吗？');");
                }
            }
        }
    }
    /// <summary>
    /// Does not put the grid into inline edit mode. It loads the record into the shared form panel
    /// and sets edit mode.
    /// </summary>
    protected void gvQuestion_RowEditing(object sender, GridViewEditEventArgs e)
    {
        lblNav.Text = "问题编辑";
        ViewState["isEditing"] = true;
        int ID = Convert.ToInt32(gvQuestion.DataKeys[e.NewEditIndex].Value);
        Questions questions = QuestionsBFL.Instance.GetQuestions(ID);
        if (questions == null)
        {
            js.MessageBox(this, "未找到此信息，重新加载列表以查看此信息是否已经被删除。");
            return;
        }
       
        txtProductID.Text = ID.ToString();
        InitTextbox(questions);
        panelGrid.Visible = false;
        panelAdd_Edit.Visible = true;
    }
    /// <summary>
    /// Any exception from the delete or the rebind shows the not-found message.
    /// </summary>
    protected void gvQuestion_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        int ID = Convert.ToInt32(gvQuestion.DataKeys[e.RowIndex].Value);
        try
        {
            QuestionsBFL.Instance.DeleteQuestions(ID);
            BindData();
            panelGrid.Visible = true;
            panelAdd_Edit.Visible = false;
        }
        catch
        {
            js.MessageBox(this, "未找到此信息，重新加载列表以查看此信息是否已经被删除。");
        }
    }

    /// <summary>
    /// Runs when the left tree is bound on first load, which is where the first grid load comes
    /// from.
    /// </summary>
    protected void tree_DataBound(object sender, EventArgs e)
    {
        if (tree.SelectedNode == null && tree.Nodes.Count > 0)
        {
            tree.Nodes[0].Select();
        }
        BindData();
    }
    /// <summary>
    /// Only selects the first node and does not rebind the grid.
    /// </summary>
    protected void tree_DataBound1(object sender, EventArgs e)
    {
        if (tree.SelectedNode == null && tree.Nodes.Count > 0)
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
    /// Walks the subtree depth first and appends ",id" for each leaf, so branch nodes themselves
    /// never appear. For a root with children A(leaves 7, 9) and leaf 12, it returns ",7,9,12".
    /// </summary>
    private string classIDs(TreeNode node)
    {
        TreeNodeCollection tn = node.ChildNodes;
        if (node.ChildNodes.Count == 0)
        {
            strClass = strClass + "," + node.Value;
        }
        else
        {
            for (int i = 0; i < tn.Count; i++)
            {
                classIDs(tn[i]);
            }
        }
        return strClass;
    }
    /// <summary>
    /// Accepts only leaf nodes whose value is not -1. The chosen name and ID are copied into the
    /// form and the picker layers are hidden.
    /// </summary>
    protected void btnSelectClass_Click(object sender, EventArgs e)
    {
        TreeNode node = this.TreeView1.SelectedNode;  
        int count = node.ChildNodes.Count; 
        if (int.Parse(node.Value) == -1 || count > 0)
        {
            js.MessageBox(this, "请选择叶子节点的类别名称！");
            return;
        }
        lblClassName.Text = node.Text;        
        txtClassID.Text = node.Value;  
        LayerAll.Style.Add("display", "none");
        LayerShow.Style.Add("display", "none");       
    }
    /// <summary>
    /// Opens the picker overlay with the root preselected. This assumes TreeView1 has at least one
    /// node.
    /// </summary>
    protected void btnSelectClas_Click(object sender, EventArgs e)
    {       
        LayerAll.Style.Add("display", "block");
        LayerShow.Style.Add("display", "");
        TreeView1.Nodes[0].Select();
    }
    /// <summary>
    /// Clears the form and switches to add mode, so the next save inserts a new record.
    /// </summary>
    protected void btnAddGoOn_Click(object sender, EventArgs e)
    {
        Questions questions = new Questions();
        InitTextbox(questions);
        panelGrid.Visible = false;
        panelAdd_Edit.Visible = true;
        ViewState["isEditing"] = false;
        ViewState["isAdd"] = true;
        btnAddGoOn.Visible = false;
        lblNav.Text = "问题添加";
        this.btnSelectClas.Enabled = true;       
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
    /// Deletes all checked rows in one call, with the IDs joined as "4,8". The same ID list is
    /// passed to SMessageBFL.UpdateSMessage before the grid is rebound.
    /// </summary>
    protected void btnBatchDel_Click(object sender, EventArgs e)
    {
        string strIDs = GetBatchID();
        if (strIDs.Length == 0)
        {
            js.MessageBox(this, "没有选中任何行。请先勾选要删除的行再按删除按钮。");
            return;
        }
        try
        {
            QuestionsBFL.Instance.BatchDeleteQuestions(strIDs);
            LMS.BFL.SMessageBFL.Instance.UpdateSMessage(strIDs);
            BindData();
        }
        catch
        {
            js.MessageBox(this, "删除数据出错，请稍后再试。");
        }
    }

    /// <summary>
    /// Collects the keys of the checked data rows, for example ",4,8", and removes the leading
    /// comma. It returns an empty string when nothing is checked.
    /// </summary>
    private string GetBatchID()
    {
        string strIDs = "";

        foreach (GridViewRow gvr in gvQuestion.Rows)
        {
            CheckBox chkSel = (CheckBox)gvr.FindControl("chkSel");
            if (chkSel.Checked == true && gvr.RowType == DataControlRowType.DataRow)
            {
                strIDs += "," + gvQuestion.DataKeys[gvr.RowIndex].Value.ToString(); 
            }
        }
        if (strIDs.Length > 0)
        {
            strIDs = strIDs.Remove(0, 1);
        }
        return strIDs;
    }
    /// <summary>
    /// Replaces the stored filter, dropping any search clause. A value other than the three handled
    /// ones leaves the filter and the grid unchanged.
    /// </summary>
    protected void rblStatus_SelectedIndexChanged(object sender, EventArgs e)
    {
        string selectedStatus=rblStatus.SelectedValue;
        string condition = string.Empty;
        switch (selectedStatus)
        {
            case "End":
                condition = " and q.IsEnd = 1";
                ViewState["Condition"] = condition;
                BindData();
                break;
            case "NotEnd":
                condition = " and q.IsEnd = 0";
                ViewState["Condition"] = condition;
                BindData();
                break;
            case "All":
                ViewState["Condition"] = "";
                BindData();
                break;
        }
    }

    /// <summary>
    /// Starts a fresh add after an insert: the form is blanked, add mode is set and both overlay
    /// layers are hidden.
    /// </summary>
    protected void btnYes_Click(object sender, EventArgs e)
    {
        Questions question = new Questions();
        InitTextbox(question);
        panelGrid.Visible = false;
        panelAdd_Edit.Visible = true;
        ViewState["isEditing"] = false;
        ViewState["isAdd"] = true;
        btnAddGoOn.Visible = false;
        LayerAll.Style.Add("display", "none");
        LayerOKConfirm.Style.Add("display","none");
        lblNav.Text = "问题添加";
        ViewState["imgRow"] = false;
        ViewState["urlPath"] = "";

        this.btnSelectClas.Enabled = true;         
    }
    /// <summary>
    /// Keeps the saved record in the form and switches to edit mode, so the next save updates it
    /// through txtProductID.
    /// </summary>
    protected void btnNo_Click(object sender, EventArgs e)
    {
        ViewState["isEditing"] = true;
        btnAddGoOn.Visible = true;
        LayerAll.Style.Add("display", "none");
        LayerOKConfirm.Style.Add("display", "none");
        lblNav.Text = "问题编辑";
    }
   

}
