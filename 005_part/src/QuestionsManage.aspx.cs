/// <summary>
/// Lets the signed-in user list, search, filter, add, edit and delete their own questions, grouped
/// by a knowledge-class tree. The first request loads the class XML once and hands it to both tree
/// data sources. Binding the left tree triggers BindData, which builds a class filter from the
/// selected node and a condition from ViewState["Condition"] plus the current user id, then fills
/// the grid and pager. The grid panel and the add/edit panel take turns being visible, and
/// ViewState["isEditing"] tells btnSave_Click whether to update or insert. A second tree in a
/// pop-up layer picks the leaf class for the form.
/// </summary>
[System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
public class Knowledge_QuestionsManage : LMS.PageBase, System.Web.SessionState.IRequiresSessionState {
    
    protected System.Web.UI.HtmlControls.HtmlHead Head1;
    
    protected System.Web.UI.WebControls.Image img;
    
    protected System.Web.UI.WebControls.Label lblnum;
    
    protected System.Web.UI.WebControls.DropDownList ddlFieldName;
    
    protected System.Web.UI.WebControls.TextBox txtFieldValue;
    
    protected System.Web.UI.WebControls.Button btnSearch;
    
    protected System.Web.UI.WebControls.RadioButtonList rblStatus;
    
    protected System.Web.UI.WebControls.Button btnAdd;
    
    protected System.Web.UI.WebControls.TreeView tree;
    
    protected System.Web.UI.WebControls.XmlDataSource XmlDataSource1;
    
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
    
    private SMART.Web.Tool.str str = new SMART.Web.Tool.str();
    
    /// <summary>
    /// Page objects are rebuilt on every request, so this starts at 1 each time. Only
    /// AspNetPager1_PageChanging changes it before rebinding, so a search, tree change or save
    /// lists page 1 again.
    /// </summary>
    private int pageIndex = 1;
    
    /// <summary>
    /// Accumulator for classIDs. It starts empty on each request and classIDs only appends to it.
    /// </summary>
    private string strClass = "";
    
    protected new System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    
    /// <summary>
    /// Runs only on the first request. The grid is not bound here; it is bound from the tree and
    /// button handlers once the tree has data.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e) {
        if ((this.IsPostBack == false)) {
            // The breadcrumb label depends on numfos: "1" and "2" pick two paths, and a missing
            // value gives the plain title. Any other value leaves the label as the markup sets it.
            if ((this.Request.QueryString["numfos"] != null)) {
                if ((this.Request.QueryString["numfos"] == "1")) {
                    this.lblnum.Text = "系统首页 > 提出问题";
                }
                else {
                    if ((this.Request.QueryString["numfos"] == "2")) {
                        this.lblnum.Text = "我的知识库 > 我的问题";
                    }
                }
            }
            else {
                this.lblnum.Text = "我的问题";
            }
            // One XML string feeds both the list tree and the pop-up picker tree. It is also kept
            // in ViewState under "xmlStr".
            string strXml = LMS.BFL.KnowledgeClass_EBFL.Instance.GetKnowledgeClassXML("");
            this.XmlDataSource1.Data = strXml;
            this.ViewState["xmlStr"] = strXml;
            this.XmlDataSource2.Data = strXml;
        }
    }
    
    private void BindData() {
        this.BindData("");
    }
    
    /// <summary>
    /// Shared by every refresh of the list, with a fixed page size of 10. It selects the first root
    /// if nothing is selected, which throws if the tree has no nodes. It then works out the class
    /// filter, joins the conditions, queries one page and switches back to grid mode.
    /// </summary>
    private void BindData(string condition) {
        int pages;
        int recordCount;
        int pageSize = 10;
        if ((this.tree.SelectedNode == null)) {
            this.tree.Nodes[0].Select();
        }
        // Node values must parse as integers. A value of zero or less leaves classID empty, so no
        // class filter is applied.
        int nodeValue = int.Parse(this.tree.SelectedNode.Value);
        string classID = "";
        int num;
        if ((nodeValue > 0)) {
            num = this.tree.SelectedNode.ChildNodes.Count;
            if ((num == 0)) {
                classID = this.tree.SelectedNode.Value;
            }
            else {
                // A branch node is expanded to its leaf ids. For example, leaves 5 and 7 give
                // ",5,7" from classIDs, and dropping the leading comma gives "5,7".
                classID = this.classIDs(this.tree.SelectedNode).Remove(0, 1);
            }
        }
        // The argument comes first, then the stored search or status filter, then the user clause.
        // For example, "" + " and q.IsEnd = 0" + " and UserID=12".
        if ((this.ViewState["Condition"] != null)) {
            condition = (condition + this.ViewState["Condition"].ToString());
        }
        // Appended on every query, so the list is limited to the current user's id.
        condition = (condition + string.Format(" and UserID={0}", this.SysAccess.UserId));
        System.Data.DataTable dt = LMS.BFL.QuestionsBFL.Instance.GetQuestionsList(classID, condition, pageSize, this.pageIndex, out recordCount, out pages);
        this.gvQuestion.DataSource = dt;
        this.gvQuestion.DataBind();
        this.myAspNetPager.RecordCount = recordCount;
        // 注意设置总记录数，否则无法确定分页个数
        this.myAspNetPager.PageSize = pageSize;
        this.myAspNetPager.CurrentPageIndex = this.pageIndex;
        // Shows the total record count in red next to the pager.
        this.myAspNetPager.CustomInfoHTML = ("共 <font color=red>" 
                    + (this.myAspNetPager.RecordCount + "</font> 条记录"));
        // 获取要在标签上显示的自定义HTML      
        this.panelGrid.Visible = true;
        // Any rebind also leaves add/edit mode and clears both mode flags.
        this.panelAdd_Edit.Visible = false;
        this.ViewState["isEditing"] = false;
        // 保存初始状态
        this.ViewState["isAdd"] = false;
    }
    
    /// <summary>
    /// Leaves the form without saving. It makes sure a tree node is selected before BindData reads
    /// it, then redraws the list.
    /// </summary>
    protected void btnReturn_Click(object sender, System.EventArgs e) {
        if (((this.tree.SelectedNode == null) 
                    && (this.tree.Nodes.Count > 0))) {
            this.tree.Nodes[0].Select();
        }
        this.panelGrid.Visible = true;
        this.panelAdd_Edit.Visible = false;
        this.ViewState["isEditing"] = false;
        // 保存初始状态
        this.ViewState["isAdd"] = false;
        this.BindData();
        // 重新绑定状态
    }
    
    /// <summary>
    /// Checks class, title and content in that order, each after trimming and ReplaceBadChar, and
    /// stops at the first empty one. It then either updates the record whose id is in txtProductID
    /// or inserts a new record for the current user.
    /// </summary>
    protected void btnSave_Click(object sender, System.EventArgs e) {
        if (string.IsNullOrEmpty(Common.ReplaceBadChar(lblClassName.Text.Trim()))) {
            Js.InfoArtMsg(this, "请选择类别名称。");
            return;
        }
        if (string.IsNullOrEmpty(Common.ReplaceBadChar(this.txtName.Text.Trim()))) {
            Js.InfoArtMsg(this, "请输入标题。");
            return;
        }
        if (string.IsNullOrEmpty(Common.ReplaceBadChar(this.txtDescription.Text.Trim()))) {
            Js.InfoArtMsg(this, "请输入内容。");
            return;
        }
        // Built before the try blocks. A class id that is not numeric makes int.Parse throw out of
        // this handler rather than showing the error message.
        LMS.Model.Questions newQuestions = this.GetQuestionsFromTextbox();
        if (System.Convert.ToBoolean(this.ViewState["isEditing"])) {
            try {
                newQuestions.ID = int.Parse(this.txtProductID.Text);
                // Re-reads the stored record and refuses the update when it is gone or its UserID
                // differs from the current user.
                LMS.Model.Questions oldQuestions = LMS.BFL.QuestionsBFL.Instance.GetQuestions(newQuestions.ID.Value);
                if ((oldQuestions == null) 
                            || (oldQuestions.UserID != this.SysAccess.UserId)) {
                    Js.InfoArtMsg(this, "未找到此信息，重新加载列表以查看此信息是否已经被删除。");
                    return;
                }
                LMS.BFL.QuestionsBFL.Instance.UpdateQuestions(newQuestions);
                Js.InfoArtMsg(this, "更新成功。", "succeed");
                // After an update the form stays open and offers "add another". The insert path
                // instead calls BindData, which returns to the grid.
                this.btnAddGoOn.Visible = true;
            }
            catch {
                Js.InfoArtMsg(this, "编辑信息出错，请稍候再试或与技术部相关人员联系。", "error");
            }
        }
        else {
            try {
                newQuestions.UserID = this.SysAccess.UserId;
                newQuestions.UserName = this.SysAccess.CName;
                LMS.BFL.QuestionsBFL.Instance.AddQuestions(newQuestions);
                this.BindData();
            }
            catch {
                Js.InfoArtMsg(this, "添加信息出错，请稍候再试或与技术部相关人员联系。", "error");
            }
        }
    }
    
    /// <summary>
    /// Copies the form into a new model; ID and the user fields are left for the caller to set.
    /// Keyword is always the literal "Keyword".
    /// </summary>
    private LMS.Model.Questions GetQuestionsFromTextbox() {
        LMS.Model.Questions newQuestions = new LMS.Model.Questions();
        newQuestions.ClassID = int.Parse(Common.ReplaceBadChar(this.txtClassID.Text.Trim()));
        newQuestions.Title = Common.ReplaceBadChar(this.txtName.Text.Trim());
        newQuestions.Content = Common.ReplaceBadChar(this.txtDescription.Text.Trim());
        newQuestions.Keyword = "Keyword";
        return newQuestions;
    }
    
    /// <summary>
    /// Stores the requested page in the per-request field so that BindData reads it.
    /// </summary>
    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e) {
        this.pageIndex = e.NewPageIndex;
        this.BindData();
    }
    
    /// <summary>
    /// An empty search box clears the condition. Otherwise it builds " and {field} like
    /// '%{value}%'" with single quotes doubled. For example, field Title and value O'Neil give "
    /// and Title like '%O''Neil%'".
    /// </summary>
    protected void btnSearch_Click(object sender, System.EventArgs e) {
        string condition = "";
        string findStr = Common.ReplaceBadChar(this.txtFieldValue.Text.Trim());
        if ((findStr != "")) {
            condition = " and {0} like \'%{1}%\'";
            string tempFStr = findStr.Replace("\'", "\'\'");
            condition = string.Format(condition, this.ddlFieldName.SelectedValue, tempFStr);
        }
        // Shares this key with rblStatus_SelectedIndexChanged, so a search replaces the status
        // filter and the other way round.
        this.ViewState["Condition"] = condition;
        this.BindData();
    }
    
    /// <summary>
    /// Opens an empty form in insert mode and hides "add another" until a save succeeds.
    /// </summary>
    protected void btnAdd_Click(object sender, System.EventArgs e) {
        LMS.Model.Questions newModel = new LMS.Model.Questions();
        this.InitTextbox(newModel);
        this.panelGrid.Visible = false;
        this.panelAdd_Edit.Visible = true;
        this.ViewState["isEditing"] = false;
        // 保存初始状态
        this.ViewState["isAdd"] = true;
        this.btnAddGoOn.Visible = false;
        this.lblNav.Text = "个人问题添加";
        this.ViewState["imgRow"] = false;
        this.ViewState["urlPath"] = "";
        this.btnSelectClas.Enabled = true;
    }
    
    /// <summary>
    /// Fills the form fields from a model. A new, empty model is passed to clear them.
    /// </summary>
    private void InitTextbox(LMS.Model.Questions questions) {
        this.lblClassName.Text = questions.ClassName;
        this.txtName.Text = questions.Title;
        this.txtDescription.Text = questions.Content;
        this.txtClassID.Text = questions.ClassID.ToString();
    }
    
    /// <summary>
    /// Deletes the checked rows one call at a time. The first exception stops the loop and reports
    /// failure, but rows already deleted stay deleted. If no row is checked it still reports
    /// success.
    /// </summary>
    protected void btnDel_Click(object sender, System.EventArgs e) {
        LMS.Model.Questions editModel = new LMS.Model.Questions();
        try {
            foreach (System.Web.UI.WebControls.GridViewRow row in this.gvQuestion.Rows) {
                // Every row must contain a "chkSel" control, or the cast and the Checked check
                // fail.
                System.Web.UI.WebControls.CheckBox chk = ((System.Web.UI.WebControls.CheckBox)(row.FindControl("chkSel")));
                if ((chk.Checked == true) 
                            && (row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)) {
                    LMS.BFL.QuestionsBFL.Instance.DeleteQuestions(int.Parse(this.gvQuestion.DataKeys[row.RowIndex].Value.ToString()));
                }
            }
            Js.InfoArtMsg(this, "删除成功!", "succeed");
            this.BindData();
        }
        catch {
            Js.InfoArtMsg(this, "删除失败!", "error");
        }
    }
    
    /// <summary>
    /// Styles each data row and adds a browser confirm to its delete link.
    /// </summary>
    protected void gvQuestion_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e) {
        if ((e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)) {
            // 添加鼠标事件
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor=\'#BED4E9\'");
            // Restores the color saved in the script variable c by onmouseover.
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            int id = System.Convert.ToInt32(gvQuestion.DataKeys[e.Row.RowIndex].Value);
            // Expects the last column to hold the delete link and the one before it the edit link,
            // each as the first control of its cell.
            if (((e.Row.Cells[(e.Row.Cells.Count - 1)].Controls.Count > 0) 
                        && (e.Row.Cells[(e.Row.Cells.Count - 2)].Controls.Count > 0))) {
                System.Web.UI.WebControls.LinkButton btnDelete = (e.Row.Cells[(e.Row.Cells.Count - 1)].Controls[0] as System.Web.UI.WebControls.LinkButton);
                System.Web.UI.WebControls.LinkButton btnUpdate = (e.Row.Cells[(e.Row.Cells.Count - 2)].Controls[0] as System.Web.UI.WebControls.LinkButton);
                System.Web.UI.Control temp = e.Row.Cells[0].Controls[1];
                if (((btnDelete != null) 
                            && (btnUpdate != null))) {
                    btnDelete.Attributes.Add("onclick", "return confirm(\'您确定要删除吗？\');");
                }
            }
        }
    }
    
    /// <summary>
    /// Does not switch the grid into inline edit. It loads the record into the form panel instead
    /// and stores its id in txtProductID for btnSave_Click. The flag is set before the lookup, so
    /// it stays true even if the record is not found.
    /// </summary>
    protected void gvQuestion_RowEditing(object sender, System.Web.UI.WebControls.GridViewEditEventArgs e) {
        this.ViewState["isEditing"] = true;
        int id = System.Convert.ToInt32(this.gvQuestion.DataKeys[e.NewEditIndex].Value);
        LMS.Model.Questions oldQuestions = LMS.BFL.QuestionsBFL.Instance.GetQuestions(id);
        if ((oldQuestions == null)) {
            SMART.Web.Tool.js.MessageBox(this, "未找到此信息，重新加载列表以查看此信息是否已经被删除。");
            return;
        }
        this.txtProductID.Text = id.ToString();
        this.InitTextbox(oldQuestions);
        this.panelGrid.Visible = false;
        this.panelAdd_Edit.Visible = true;
    }
    
    /// <summary>
    /// Deletes by the row's data key and redraws the list. Any exception shows the "not found"
    /// message.
    /// </summary>
    protected void gvQuestion_RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e) {
        int id = System.Convert.ToInt32(this.gvQuestion.DataKeys[e.RowIndex].Value);
        try {
            LMS.BFL.QuestionsBFL.Instance.DeleteQuestions(id);
            this.BindData();
            this.panelGrid.Visible = true;
            this.panelAdd_Edit.Visible = false;
        }
        catch {
            Js.InfoArtMsg(this, "未找到此信息，重新加载列表以查看此信息是否已经被删除。");
        }
    }
    
    /// <summary>
    /// Fires after the list tree gets its data. This is how the grid is first filled after
    /// Page_Load supplies the XML.
    /// </summary>
    protected void tree_DataBound(object sender, System.EventArgs e) {
        if (((this.tree.SelectedNode == null) 
                    && (this.tree.Nodes.Count > 0))) {
            this.tree.Nodes[0].Select();
        }
        this.BindData();
    }
    
    /// <summary>
    /// Makes sure the list tree has a selection, without binding the grid.
    /// </summary>
    protected void tree_DataBound1(object sender, System.EventArgs e) {
        if (((this.tree.SelectedNode == null) 
                    && (this.tree.Nodes.Count > 0))) {
            this.tree.Nodes[0].Select();
        }
    }
    
    protected void tree_SelectedNodeChanged(object sender, System.EventArgs e) {
        this.BindData();
    }
    
    protected void tree_SelectedNodeChanged1(object sender, System.EventArgs e) {
    }
    
    /// <summary>
    /// Walks the subtree depth-first and appends ",value" for each leaf in child order. For
    /// example, a node with leaf 3 and a child holding leaves 4 and 5 yields ",3,4,5". Branch
    /// values are not included.
    /// </summary>
    private string classIDs(System.Web.UI.WebControls.TreeNode node) {
        System.Web.UI.WebControls.TreeNodeCollection TNodeTmp = node.ChildNodes;
        if ((node.ChildNodes.Count == 0)) {
            this.strClass = (this.strClass + ("," + node.Value));
        }
        else {
            for (int i = 0; (i < TNodeTmp.Count); i = (i + 1)) {
                System.Web.UI.WebControls.TreeNode Temp = TNodeTmp[i];
                this.classIDs(Temp);
            }
        }
        return this.strClass;
    }
    
    /// <summary>
    /// Accepts only a leaf whose value is not -1. It copies the leaf's name and id into the form
    /// and hides the overlay.
    /// </summary>
    protected void btnSelectClass_Click(object sender, System.EventArgs e) {
        System.Web.UI.WebControls.TreeNode thisNode = TreeView1.SelectedNode;
        int childCount = thisNode.ChildNodes.Count;
        if (((int.Parse(thisNode.Value) == -1) 
                    || (childCount > 0))) {
            Js.InfoArtMsg(this, "请选择叶子节点的类别名称！");
            return;
        }
        this.lblClassName.Text = thisNode.Text;
        this.txtClassID.Text = thisNode.Value;
        this.LayerAll.Style.Add("display", "none");
        this.LayerShow.Style.Add("display", "none");
    }
    
    /// <summary>
    /// Shows the picker overlay and selects the first root so that btnSelectClass always has a
    /// selected node.
    /// </summary>
    protected void btnSelectClas_Click(object sender, System.EventArgs e) {
        this.LayerAll.Style.Add("display", "block");
        this.LayerShow.Style.Add("display", "");
        this.TreeView1.Nodes[0].Select();
    }
    
    /// <summary>
    /// Resets the form for another insert after an update. Unlike btnAdd_Click, it leaves imgRow
    /// and urlPath untouched.
    /// </summary>
    protected void btnAddGoOn_Click(object sender, System.EventArgs e) {
        LMS.Model.Questions newModel = new LMS.Model.Questions();
        this.InitTextbox(newModel);
        this.panelGrid.Visible = false;
        this.panelAdd_Edit.Visible = true;
        this.ViewState["isEditing"] = false;
        // 保存初始状态
        this.ViewState["isAdd"] = true;
        this.btnAddGoOn.Visible = false;
        this.lblNav.Text = "个人问题添加";
        this.btnSelectClas.Enabled = true;
    }
    
    /// <summary>
    /// Hides the overlay and the picker layer together.
    /// </summary>
    private void hideLayer() {
        this.LayerAll.Style.Add("display", "none");
        this.LayerShow.Style.Add("display", "none");
    }
    
    protected void btnCancel_Click(object sender, System.EventArgs e) {
        this.hideLayer();
    }
    
    /// <summary>
    /// Sends all checked ids in one call as a comma-separated list. If nothing is checked it stops
    /// with a message.
    /// </summary>
    protected void btnBatchDel_Click(object sender, System.EventArgs e) {
        string strID = this.GetBatchID();
        if ((strID.Length == 0)) {
            Js.InfoArtMsg(this, "没有选中任何行。请先勾选要删除的行再按删除按钮。");
            return;
        }
        try {
            LMS.BFL.QuestionsBFL.Instance.BatchDeleteQuestions(strID);
            this.BindData();
        }
        catch {
            Js.InfoArtMsg(this, "删除数据出错，请稍后再试。");
        }
    }
    
    /// <summary>
    /// For example, checked rows with keys 8 and 11 build ",8,11", and dropping the first character
    /// returns "8,11". With no checked rows it returns "".
    /// </summary>
    private string GetBatchID() {
        string id = "";
        foreach (System.Web.UI.WebControls.GridViewRow row in this.gvQuestion.Rows) {
            System.Web.UI.WebControls.CheckBox chk = ((System.Web.UI.WebControls.CheckBox)(row.FindControl("chkSel")));
            if ((chk.Checked == true) 
                        && (row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)) {
                id = (id + ("," + this.gvQuestion.DataKeys[row.RowIndex].Value.ToString()));
            }
        }
        if ((id.Length > 0)) {
            id = id.Remove(0, 1);
        }
        return id;
    }
    
    /// <summary>
    /// "End" keeps questions with IsEnd = 1, "NotEnd" keeps those with IsEnd = 0, and "All" clears
    /// the filter. Each choice replaces any search text condition. Other values change nothing.
    /// </summary>
    protected void rblStatus_SelectedIndexChanged(object sender, System.EventArgs e) {
        string val = this.rblStatus.SelectedValue;
        string condition = string.Empty;
        switch (val) {
            case "End":
                condition = " and q.IsEnd = 1";
                this.ViewState["Condition"] = condition;
                this.BindData();
                break;
            case "NotEnd":
                condition = " and q.IsEnd = 0";
                this.ViewState["Condition"] = condition;
                this.BindData();
                break;
            case "All":
                this.ViewState["Condition"] = "";
                this.BindData();
                break;
        }
    }
    
    /// <summary>
    /// Answers yes in the confirm layer by starting a fresh insert and hiding that layer.
    /// </summary>
    protected void btnYes_Click(object sender, System.EventArgs e) {
        LMS.Model.Questions newModel = new LMS.Model.Questions();
        this.InitTextbox(newModel);
        this.panelGrid.Visible = false;
        this.panelAdd_Edit.Visible = true;
        this.ViewState["isEditing"] = false;
        // 保存初始状态
        this.ViewState["isAdd"] = true;
        this.btnAddGoOn.Visible = false;
        this.LayerAll.Style.Add("display", "none");
        this.LayerOKConfirm.Style.Add("display", "none");
        this.ViewState["imgRow"] = false;
        this.ViewState["urlPath"] = "";
        this.btnSelectClas.Enabled = true;
    }
    
    /// <summary>
    /// Answers no by returning to update mode, so the next save updates the record in txtProductID.
    /// It also hides the confirm layer.
    /// </summary>
    protected void btnNo_Click(object sender, System.EventArgs e) {
        this.ViewState["isEditing"] = true;
        this.btnAddGoOn.Visible = true;
        this.LayerAll.Style.Add("display", "none");
        this.LayerOKConfirm.Style.Add("display", "none");
    }
    
    protected void btnQuestionCenter_Click(object sender, System.EventArgs e) {
        this.Response.Redirect("QuestionIntro.aspx");
    }
}
