/*
 * Lets a user choose which organization positions a plan targets, plus individual allowed and
 * excluded users, and saves them as the plan's query conditions. Every request checks the PlanSEE
 * right, rewires the two user-chooser controls, looks up the bottom organization type and loads
 * the plan's saved position conditions into _dt. The first request also builds the organization
 * tree, checks the saved nodes and fills both lists from saved conditions. Tree handlers cascade
 * check marks down to descendants and up to ancestors. Show queries users for the checked leaf
 * positions and both lists and caches them in Session, so row removal and paging can rebind
 * without the service. Save sends the leaf ids and list ids back together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

public class Plan_PlanTarget : LMS.PageBase, System.Web.SessionState.IRequiresSessionState {
    
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerAll;
    
    protected global::UserControl_ChooseUserAdvance ChooseUserWhite;
    
    protected global::UserControl_ChooseUserAdvance ChooseUserBlack;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LayerShow;
    
    protected global::System.Web.UI.WebControls.TreeView TreeView1;
    
    protected global::System.Web.UI.UpdatePanel UpdatePanel2;
    
    protected global::System.Web.UI.WebControls.ListBox lstWhiteList;
    
    protected global::System.Web.UI.WebControls.Button btnWhiteAdd;
    
    protected global::System.Web.UI.WebControls.Button btnWhiteRemove;
    
    protected global::System.Web.UI.WebControls.ListBox lstBlackList;
    
    protected global::System.Web.UI.WebControls.Button btnBlackAdd;
    
    protected global::System.Web.UI.WebControls.Button btnBlackRemove;
    
    protected global::System.Web.UI.WebControls.Button btnShow;
    
    protected global::System.Web.UI.WebControls.Button btnSave;
    
    protected global::System.Web.UI.WebControls.Button btnReturn;
    
    protected global::System.Web.UI.WebControls.GridView gvUser;
    
    protected global::Wuqi.Webdiyer.AspNetPager myAspNetPager;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divMain;
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    
    protected new global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    
    #region 业务逻辑
    
    // 授权服务
    private readonly AuthorityServiceClient client = new AuthorityServiceClient();
    
    // 底层部门类型Id
    private String strBottomTypeId = "";
    
    /// <summary>
    /// Holds the saved position conditions for the plan in the query string. Page_Load reloads it
    /// on every request because BindTreeNode reads it and page fields do not survive a postback;
    /// rows are matched on their ConditionValue column.
    /// </summary>
    private DataTable _dt;
    
    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect with one argument ends the response, so nothing below runs for a user
        // without the right.
        if (!CheckRight("PlanSEE"))
        {
            Response.Redirect("~/Err_NoRight.aspx");
        }

        // Chooser event handlers are attached on every request, postbacks included, because event
        // subscriptions are not kept between requests and the confirm and cancel events fire while
        // a postback is handled.
        ChooseUserWhite.MutiChoose = true;
        ChooseUserWhite.CancelValueEvent += new CancelChooseHandler(ChooseWhite_SelectClick);
        ChooseUserWhite.ConfirmValueEvent += new ConfirmChooseHandler(SaveWhiteSelected_SelectClick);

        ChooseUserBlack.MutiChoose = true;
        ChooseUserBlack.CancelValueEvent += new CancelChooseHandler(ChooseBlack_SelectClick);
        ChooseUserBlack.ConfirmValueEvent += new ConfirmChooseHandler(SaveBlackSelected_SelectClick);

        // 寻找底层部门所处的类型
        SMART_Authority.Model.OrganizationType bottomType = client.GetBottomNode();
        // Without a bottom type the page stops here after queueing an alert, leaving
        // strBottomTypeId empty; tree and list binding are skipped as well.
        if (bottomType == null)
        {
            ScriptManager.RegisterStartupScript(UpdatePanel2, GetType(), "click", "alert('底层机构没有设置！请先设置！')", true);
            return;
        }
        else
        {
            strBottomTypeId = bottomType.ID;
        }

        // The id query value must parse as an integer, because int.Parse throws otherwise. Type 1
        // and the bottom type id are the same type and entity key that btnSave_Click writes the
        // position ids under.
        _dt = LMS.BFL.PlanBFL.Instance.GetQueryConditionValue(1, strBottomTypeId, int.Parse(Request.QueryString["id"])).Tables[0];

        // Tree and lists are built only on the first request. Afterwards view state restores their
        // nodes, check marks and items, so rebinding here would discard the user's edits.
        if (!IsPostBack)
        {
            BindRoot();
            BindData();
        }
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        if (strBottomTypeId != null)
        {
            string strEntityId = strBottomTypeId;
            string[] postiontionIds = GetPosition();
            string[] whiteListIds = GetWhiteLists();
            string[] blackListIds = GetBlackLists();
            // Type 1 matches the first argument Page_Load uses when it reads the saved position
            // conditions back.
            int intType = 1;
            try
            {
                // 保存选中的职务dan岗位
                LMS.BFL.PlanBFL.Instance.Set_Right_QueryCondition(int.Parse(Request.QueryString["id"]), intType, strEntityId, postiontionIds, whiteListIds, blackListIds);

                // On success the message box sends the browser to the plan list page. Any
                // exception from the save shows the failure message instead.
                SMART.Web.Tool.js.MessageBox(this, "保存成功", "PlanLFRM.aspx");
            }
            catch
            {
                SMART.Web.Tool.js.MessageBox(this, "保存失败");
            }
        }
    }

    /// <summary>
    /// Cancel handler of the white-list chooser. It only switches from the chooser overlay back to
    /// the main view and leaves the list unchanged.
    /// </summary>
    void ChooseWhite_SelectClick(Object sender, EventArgs e)
    {
        // 显示本页面
        divMain.Visible = true;

        // 隐藏选人页面
        LayerShow.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");
    }

    /// <summary>
    /// Confirm handler of the white-list chooser. It restores the main view and merges the picked
    /// users into lstWhiteList. employeeID and employeeName are comma lists paired by position:
    /// "7,9" with "Li,Wang" adds Li=7 and Wang=9. The names list needs at least as many entries as
    /// the ids.
    /// </summary>
    void SaveWhiteSelected_SelectClick(Object sender, string employeeID, string employeeName)
    {
        // 显示本页面
        divMain.Visible = true;

        // 隐藏选人页面
        LayerShow.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");

        // 拆分两个字符串 将它们添加到listbox
        // 拆分字符串
        string[] strIds = employeeID.Split(',');
        string[] strNames = employeeName.Split(',');
        for (int i = 0; i < strIds.Length; i++)
        {
            string strId = strIds[i];
            string strName = strNames[i];
            // Empty ids, such as the one produced by a trailing comma, are skipped.
            if (strId.Length != 0)
            {
                // 判断listbox中是否已经包含选项
                bool containsListItem = false;
                for (int j = 0; j < lstWhiteList.Items.Count; j++)
                {
                    // An entry counts as present only when both value and text match, so the same
                    // id with a different display text is added again.
                    if (strId == lstWhiteList.Items[j].Value && strName == lstWhiteList.Items[j].Text)
                    {
                        containsListItem = true;
                        break;
                    }
                }
                if (!containsListItem)
                {
                    lstWhiteList.Items.Add(new ListItem(strName, strId));
                }
            }
        }
    }

    /// <summary>
    /// Same as ChooseWhite_SelectClick, for the black-list chooser.
    /// </summary>
    void ChooseBlack_SelectClick(Object sender, EventArgs e)
    {
        // 显示本页面
        divMain.Visible = true;

        // 隐藏选人页面
        LayerShow.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");
    }

    /// <summary>
    /// Mirrors SaveWhiteSelected_SelectClick but merges into lstBlackList, with the same pairing by
    /// position, the same skipping of empty ids and the same value-plus-text duplicate check.
    /// </summary>
    void SaveBlackSelected_SelectClick(Object sender, string employeeID, string employeeName)
    {
        // 显示本页面
        divMain.Visible = true;

        // 隐藏选人页面
        LayerShow.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");

        // 拆分两个字符串 将它们添加到listbox
        // 拆分字符串
        string[] strIds = employeeID.Split(',');
        string[] strNames = employeeName.Split(',');
        for (int i = 0; i < strIds.Length; i++)
        {
            string strId = strIds[i];
            string strName = strNames[i];
            if (strId.Length != 0)
            {
                // 判断listbox中是否已经包含选项
                bool containsListItem = false;
                for (int j = 0; j < lstBlackList.Items.Count; j++)
                {
                    if (strId == lstBlackList.Items[j].Value && strName == lstBlackList.Items[j].Text)
                    {
                        containsListItem = true;
                        break;
                    }
                }
                if (!containsListItem)
                {
                    lstBlackList.Items.Add(new ListItem(strName, strId));
                }
            }
        }
    }

    // 添加方法 获取选中节点
    private string[] GetPosition()
    {
        // 方便显示已经选中的节点数名称
        ViewState["positionname"] = "";

        // Returns one slot per checked node, in CheckedNodes order, but fills only leaf nodes; a
        // checked node with children leaves its slot null. For checked nodes [A with children, B
        // leaf] the result is [null, B's value]. Leaf names are also joined into
        // ViewState["positionname"] with a trailing comma, for example "B,".
        string[] ids = new String[TreeView1.CheckedNodes.Count];
        if (ids.Length > 0)
        {
            // 添加逻辑识别 岗位
            for (int i = 0; i < ids.Length; i++)
            {
                if (TreeView1.CheckedNodes[i].ChildNodes.Count == 0)
                {
                    ids[i] = TreeView1.CheckedNodes[i].Value;

                    // 获取选中项的名称
                    ViewState["positionname"] = ViewState["positionname"] + TreeView1.CheckedNodes[i].Text + ",";

                }
            }
        }
        return ids;
    }

    // 获取黑名单
    public string[] GetBlackLists()
    {
        // 方便显示已经选中的节点数名称
        ViewState["blackname"] = "";

        // Copies every black-list item value in list order, whether selected or not, and joins the
        // names into ViewState["blackname"] with trailing commas. An empty list gives an empty
        // array.
        string[] ids = new String[lstBlackList.Items.Count];
        if (ids.Length > 0)
        {
            for (int i = 0; i < ids.Length; i++)
            {
                ids[i] = lstBlackList.Items[i].Value;

                // 获取选中项的名称
                ViewState["blackname"] = ViewState["blackname"] + lstBlackList.Items[i].Text + ",";
            }
        }
        return ids;
    }

    // 获取白名单
    public string[] GetWhiteLists()
    {
        // 方便显示已经选中的节点数名称
        ViewState["whitename"] = "";

        // Same as GetBlackLists for lstWhiteList, with the names kept in ViewState["whitename"].
        string[] ids = new String[lstWhiteList.Items.Count];
        if (ids.Length > 0)
        {
            for (int i = 0; i < ids.Length; i++)
            {
                ids[i] = lstWhiteList.Items[i].Value;

                // 获取选中项的名称
                ViewState["whitename"] = ViewState["whitename"] + lstWhiteList.Items[i].Text + ",";

            }
        }
        return ids;
    }

    // 清除 listbox中选中的值
    private static void CleareListBox(ListControl lsbox)
    {
        // Removes the selected items. Their values and texts are first collected into comma
        // strings, so Items is not changed while the foreach walks it, and are then split back
        // into pairs. Remove takes out the item whose text and value both equal a pair. With
        // nothing selected, the split yields one empty pair, so one removal of an item with empty
        // text and value is attempted.
        String StrText = "";
        String strValue = "";
        foreach (ListItem li in lsbox.Items)
        {
            if (li.Selected)
            {
                strValue += li.Value + ",";
                StrText += li.Text + ",";
            }
        }
        string[] strValuesAr = strValue.TrimEnd(',').Split(',');
        string[] strTextsAr = StrText.TrimEnd(',').Split(',');
        for (int i = 0; i < strValuesAr.Length; i++)
        {
            lsbox.Items.Remove(new ListItem(strTextsAr[i], strValuesAr[i]));
        }
    }

    /// <summary>
    /// 获取用户岗位
    /// </summary>
    /// <param name="UserId"></param>
    /// <returns></returns>
    public string GetUserPos(string UserId)
    {
        string strPost;
        {
            // Asks the authority service for the given user's position and returns its answer
            // unchanged.
            strPost = client.GetUserPosition(UserId);
            return strPost;
        }
    } 


    #endregion

    #region 顶级机构结点
    /// <summary>
    /// 绑定顶级机构
    /// </summary>
    private void BindRoot()
    {
        // 节点清空
        TreeView1.Nodes.Clear();

        // 寻找顶级机构
        var types = client.GetOrganizationTypeListByPreTypeId("0");
        // The roots are the organizations of every type whose parent type id is "0". Each becomes
        // a top-level node, is checked if saved, and then gets its whole subtree from BindSubNode.
        for (int i = 0; i < types.Length; i++)
        {
            var orgs = client.GetOrganizationListByTypeId(types[i].ID);
            for (int j = 0; j < orgs.Length; j++)
            {
                TreeNode nodeLeaderType = new TreeNode();
                nodeLeaderType.Text = orgs[j].CName;
                nodeLeaderType.Value = orgs[j].ID;
                TreeView1.Nodes.Add(nodeLeaderType);
                // 根据权限取回 当前人的岗位
                BindTreeNode(nodeLeaderType);
                BindSubNode(nodeLeaderType, orgs[j].ID);
            }
        }
    }
    #endregion

    #region 绑定白名单黑名单

    /// <summary>
    /// Fills both lists from saved conditions: rows read with the code "4" go to the white list and
    /// rows read with "5" go to the black list. Each ConditionValue is looked up as a user id, ids
    /// with no matching user are dropped, and the item text is UserCName followed directly by
    /// UserEName. The "Id" key reads the same value as "id" in Page_Load because query string keys
    /// are compared without regard to case.
    /// </summary>
    private void BindData()
    {
        // 绑定白名单
        DataTable dtxx = LMS.BFL.PlanBFL.Instance.GetQueryConditionValue(1, "4", int.Parse(Request.QueryString["Id"])).Tables[0];
        if (dtxx.Rows.Count > 0)
        {
            for (int i = 0; i < dtxx.Rows.Count; i++)
            {
                SMART_Authority.Model.User user = client.GetUserById(dtxx.Rows[i]["ConditionValue"].ToString());
                if (user != null)
                {
                    lstWhiteList.Items.Add(new ListItem(user.UserCName + user.UserEName, dtxx.Rows[i]["ConditionValue"].ToString()));
                }
            }
        }

        // 绑定黑名单
        dtxx = LMS.BFL.PlanBFL.Instance.GetQueryConditionValue(1, "5", int.Parse(Request.QueryString["Id"])).Tables[0];
        if (dtxx.Rows.Count > 0)
        {
            for (int i = 0; i < dtxx.Rows.Count; i++)
            {
                SMART_Authority.Model.User user = client.GetUserById(dtxx.Rows[i]["ConditionValue"].ToString());
                if (user != null)
                {
                    lstBlackList.Items.Add(new ListItem(user.UserCName + user.UserEName, dtxx.Rows[i]["ConditionValue"].ToString()));
                }
            }
        }
    }

    /// <summary>
    /// 下层结点
    /// </summary>
    /// <param name="strPreID">父节点Id Value值</param>
    /// <param name="node">父节点</param>
    private void BindSubNode(TreeNode node, string strPreID)
    {
        // Recurses depth-first: each child organization of strPreID is added under node, checked
        // if saved, and expanded in turn, so the whole organization tree below node is built.
        // ExpandAll runs after every call, nested calls included, which leaves all nodes expanded.
        var orgs = client.GetOrganizationListByPreId(strPreID);
        for (int i = 0; i < orgs.Length; i++)
        {
            TreeNode temp = new TreeNode();
            temp.Text = orgs[i].CName;
            temp.Value = orgs[i].ID;
            node.ChildNodes.Add(temp);
            BindTreeNode(temp);
            BindSubNode(temp, orgs[i].ID);
        }
        this.TreeView1.ExpandAll();
    }

    // 根据分配的权限 绑定机构岗位，是绑定到了机构岗位，还没有绑定到机构岗位下的人员
    private void BindTreeNode(TreeNode tn)
    {
        // Checks tn when the ConditionValue of any saved row equals its value. Nodes without a
        // match keep their current state, so nothing is unchecked here.
        DataTable dtxx = this._dt;
        if (dtxx.Rows.Count > 0)
        {
            for (int i = 0; i < dtxx.Rows.Count; i++)
            {
                if (tn.Value == dtxx.Rows[i]["ConditionValue"].ToString())
                {
                    tn.Checked = true;
                }
            }
        }
    }
    #endregion

    #region 关于TREEVIEW的CHECKBOXLIST的方法

    /// <summary>
    /// 节点改变
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void TreeView1_SelectedNodeChanged(object sender, EventArgs e)
    {
        // Clicking a node's text toggles its check mark and copies the new state to every
        // descendant. For example, selecting a checked department unchecks it and all the
        // positions under it.
        TreeNode node = TreeView1.SelectedNode;
        if (node.Checked)
        {
            node.Checked = false;
            CheckSubNode(node.ChildNodes, false);
        }
        else
        {
            node.Checked = true;
            CheckSubNode(node.ChildNodes, true);
        }
    }

    /// <summary>
    /// 子节点根据父节点而改变
    /// </summary>
    /// <param name="tns"></param>
    /// <param name="IsChecked"></param>
    private static void CheckSubNode(TreeNodeCollection tns, bool IsChecked)
    {
        // Recursively sets IsChecked on every node in the collection and on all nodes below them,
        // at any depth.
        for (int i = 0; i < tns.Count; i++)
        {
            tns[i].Checked = IsChecked;
            CheckSubNode(tns[i].ChildNodes, IsChecked);
        }
    }

    /// <summary>
    /// 父节点根据子节点改变而变化
    /// </summary>
    /// <param name="tn"></param>
    /// <param name="IsChecked"></param>
    private static void CheckParentNode(TreeNode tn, bool IsChecked)
    {
        // Sets tn and every ancestor up to the root to IsChecked.
        tn.Checked = IsChecked;
        if (tn.Parent != null)
        {
            CheckParentNode(tn.Parent, IsChecked);
        }
    }

    /// <summary>
    /// 绑定
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void TreeView1_TreeNodeCheckChanged(object sender, TreeNodeEventArgs e)
    {
        // After a check-box change, every checked node that has a parent checks all of its
        // ancestors, so a checked position pulls its departments up to the root with it.
        // Unchecking is not carried upward here.
        TreeNodeCollection tcn = TreeView1.CheckedNodes;

        for (int i = 0; i < tcn.Count; i++)
        {
            if (tcn[i].Checked == true && tcn[i].Parent != null)
            {
                CheckParentNode(tcn[i].Parent, true);
            }
        }
    }
    #endregion

    #region 白名单、黑名单

    /// <summary>
    /// Opens the chooser overlay with only the white-list chooser visible and hides the main view.
    /// The chooser's confirm or cancel handler switches back.
    /// </summary>
    protected void btnWhiteAdd_Click(object sender, EventArgs e)
    {
        LayerShow.Style.Add("display", "block");
        LayerAll.Style.Add("display", "block");
        ChooseUserWhite.Visible = true;
        ChooseUserBlack.Visible = false;
        divMain.Visible = false;
    }

    protected void btnWhiteRemove_Click(object sender, EventArgs e)
    {
        CleareListBox(lstWhiteList);
    }

    /// <summary>
    /// Same as btnWhiteAdd_Click, but shows the black-list chooser.
    /// </summary>
    protected void btnBlackAdd_Click(object sender, EventArgs e)
    {
        LayerShow.Style.Add("display", "block");
        LayerAll.Style.Add("display", "block");
        ChooseUserWhite.Visible = false;
        ChooseUserBlack.Visible = true;
        divMain.Visible = false;
    }

    protected void btnBlackRemove_Click(object sender, EventArgs e)
    {
        CleareListBox(lstBlackList);
    } 

    /// <summary>
    ///  点击显示用户按钮时，显示查询人员信息
    /// </summary>
    protected void btnShow_Click(object sender, EventArgs e)
    {
        BindShowGrid();
    }


    /// <summary>
    /// Builds three comma lists and trims their trailing commas: the values of checked leaf nodes,
    /// and the non-empty values of all white-list and black-list items. For example, checked leaves
    /// 12 and 15 give "12,15". The service then returns the matching users for the bottom type.
    /// </summary>
    private void BindShowGrid()
    {
        if (strBottomTypeId != null)
        {
            // 查找所有底层节点
            string bottomNodeValues = "";
            for (int i = 0; i < TreeView1.CheckedNodes.Count; i++)
            {
                if (TreeView1.CheckedNodes[i].ChildNodes.Count == 0)
                {
                    bottomNodeValues += TreeView1.CheckedNodes[i].Value + ",";
                }
            }

            // 查找白名单
            string strWhiteValue = "";
            foreach (ListItem li in lstWhiteList.Items)
            {
                if (li.Value.Length != 0)
                {
                    strWhiteValue += li.Value + ",";
                }
            }

            // 查找黑名单
            string strBlackValue = "";
            foreach (ListItem li in lstBlackList.Items)
            {
                if (li.Value.Length != 0)
                {
                    strBlackValue += li.Value + ",";
                }
            }

            var users = client.GetUserByPosition(strBottomTypeId, bottomNodeValues.TrimEnd(','), strBlackValue.TrimEnd(','), strWhiteValue.TrimEnd(','));

            // Caches the result in Session so RowCommand and paging can rebind without querying
            // again. The pager's count and info text use its length.
            Session["users"] = users;

            myAspNetPager.RecordCount = users.Length;
            myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
            gvUser.DataSource = users;
            gvUser.DataBind();
        }
    }

    /// <summary>
    /// 删除按钮 将删除的行添加到表格后面
    /// </summary>
    protected void gvUser_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // Remove
        if (e.CommandName.Equals("Remove"))
        {
            // 确认选中的行
            Control ctl = e.CommandSource as Control;
            // The clicked button's NamingContainer is its GridViewRow, whose RowIndex selects that
            // row's data key, the user id.
            GridView gvOpers = sender as GridView;
            GridViewRow rowSelected = ctl.NamingContainer as GridViewRow;
            int index = rowSelected.RowIndex;
            String reId = gvOpers.DataKeys[index].Value.ToString();
            // 从选中的职务 岗位 陪同下追踪选择人批次列表
            var userList = (IList<SMART_Authority.Model.User>)Session["users"];
            // Finds the user in the cached list. The black-list text here is UserCName with
            // UserEName in parentheses, while BindData runs the two names together, so the
            // value-plus-text duplicate check treats those two forms as different entries.
            if (userList.Count > 0)
            {
                // 添加选中的用户到黑名单
                var user = userList.Where(x => x.ID == reId).FirstOrDefault();
                string strId = reId;
                string strName = user.UserCName + "(" + user.UserEName + ")";
                // 判断listbox中是否已经包含选项
                bool containsListItem = false;
                for (int j = 0; j < lstBlackList.Items.Count; j++)
                {
                    if (strId == lstBlackList.Items[j].Value && strName == lstBlackList.Items[j].Text)
                    {
                        containsListItem = true;
                        break;
                    }
                }
                if (!containsListItem)
                {
                    lstBlackList.Items.Add(new ListItem(strName, strId));
                }
                // 滤除选中的用户 
                Session["users"] = userList.Where(x => x.ID != reId).ToList();
                // The Session list now holds a copy without that user. Rebinding from it drops the
                // row and lowers the record count, and later paging keeps the user out until Show
                // queries again.
                BindGridRemoved();
            }
        }
    }

    /// <summary>
    /// Rebinds the grid and pager from the list cached in Session, without calling the service.
    /// </summary>
    private void BindGridRemoved()
    {
        var userList = (IList<SMART_Authority.Model.User>)Session["users"];

        myAspNetPager.RecordCount = userList.Count;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        gvUser.DataSource = userList;
        gvUser.DataBind();
    }

    protected void AspNetPager1_PageChanging(Object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        // The pager counts pages from 1 and the GridView counts from 0, so new page 3 sets
        // PageIndex 2. The cached list is bound again because grid data is not kept between
        // requests.
        gvUser.PageIndex = e.NewPageIndex - 1;
        myAspNetPager.CurrentPageIndex = e.NewPageIndex;
        var userList = (IList<SMART_Authority.Model.User>)Session["users"];
        gvUser.DataSource = userList;
        gvUser.DataBind();
    }

    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("PlanLFRM.aspx");
    }
    #endregion
}
