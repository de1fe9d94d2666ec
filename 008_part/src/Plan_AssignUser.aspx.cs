/*
 * Lets a user choose which organization nodes, white-listed users and black-listed users a plan
 * targets, then saves that choice or previews the matching users. Every request loads the bottom
 * organization type and the plan's saved conditions for that type into shared fields. BindRoot and
 * BindSubNode build the organization tree and use that saved data to pre-check nodes. The two user
 * pickers add people to the white and black list boxes, and the remove buttons take them out
 * again. btnSave_Click and BindShowGrid read the checked leaf nodes and both lists, and the
 * preview result is kept in Session so paging and row removal can rebind without querying again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using SMART.Web.Tool;
using Wuqi.Webdiyer;
using LMS.BFL;
using LMS.Model;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using SMART_Authority.Model;

public partial class Plan_AssignUser : System.Web.UI.Page
{
    /// <summary>
    /// Service client used for organization, user and position lookups. It is created with each
    /// page instance, so there is one per request.
    /// </summary>
    readonly AuthorityServiceClient client = new AuthorityServiceClient();
    /// <summary>
    /// ID of the bottom organization type. Page_Load sets it on every request before any handler
    /// reads it; when no bottom type exists it keeps its initializer.
    /// </summary>
    private string strBottomTypeId = "";
    /// <summary>
    /// Saved condition rows of the bottom type for the plan in the "id" query value. BindTreeNode
    /// uses them to pre-check tree nodes.
    /// </summary>
    private DataTable _dt = null;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Event subscriptions are not kept across postbacks, so they are attached on every load,
        // before the picker controls raise their events.
        ChooseUserWhite.MutiChoose = true;
        ChooseUserWhite.CancelValueEvent += ChooseWhite_SelectClick;
        ChooseUserWhite.ConfirmValueEvent += SaveWhiteSelected_SelectClick;

        ChooseUserBlack.MutiChoose = true;
        ChooseUserBlack.CancelValueEvent += ChooseBlack_SelectClick;
        ChooseUserBlack.ConfirmValueEvent += SaveBlackSelected_SelectClick;

        // When no bottom node is configured, the page shows an alert and stops, so the tree, lists
        // and _dt stay unset for this request.
        OrganizationType bType = client.GetBottomNode();
        if (bType == null)
        {
            ScriptManager.RegisterStartupScript(UpdatePanel2, GetType(), "click", "alert('底层机构没有设置！请先设置！')", true);
            return;
        }
        this.strBottomTypeId = bType.ID;
        // The "id" query value must parse as an int; otherwise int.Parse throws here on every
        // request.
        _dt = LMS.BFL.PlanBFL.Instance.GetQueryConditionValue(1, strBottomTypeId, int.Parse(Request.QueryString["id"])).Tables[0];
        // The tree and lists are bound only on the first load, and later postbacks keep the user's
        // edits through view state.
        if (!IsPostBack)
        {
            this.BindRoot();
            this.BindData();
        }
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        if (strBottomTypeId != null)
        {
            string nodeTypeId = strBottomTypeId;//节点类型ID
            string[] positionIDs = GetPosition();//得到选中节点的ID值
            string[] whiteIDs = GetWhiteLists();//得到白名单
            string[] blackIDs = GetBlackLists();
            // Saved state for the plan condition; this page only ever writes 1.
            int state = 1;
            try
            {
                // Any exception from the save is caught and shown as a generic failure message,
                // with no detail.
                LMS.BFL.PlanBFL.Instance.Set_Right_QueryCondition(int.Parse(Request.QueryString["id"]), state, nodeTypeId, positionIDs, whiteIDs, blackIDs);
                Js.InfoArtMsg(this, "保存成功", "succeed");
            }
            catch
            {
                Js.InfoArtMsg(this, "保存失败");
            }
        }
    }

    private void ChooseWhite_SelectClick(object sender, EventArgs e)
    {
        divMain.Visible = true;
        LayerShow.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");
    }

    /// <summary>
    /// Receives the picker's comma-separated IDs and names and pairs them by index. For example,
    /// "u1,u2" with "Ann,Bob" adds Ann→u1 and Bob→u2 unless that exact ID and name pair is already
    /// listed.
    /// </summary>
    private void SaveWhiteSelected_SelectClick(object sender, string employeeID, string employeeName)
    {
        divMain.Visible = true;
        LayerShow.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");

        string[] EmployeeIDs = employeeID.Split(',');
        string[] EmployeeNames = employeeName.Split(',');
        for (int i = 0; i < EmployeeIDs.Length; i++)
        {
            string EmployeeID = EmployeeIDs[i];
            string EmployeeName = EmployeeNames[i];
            // Empty entries are skipped, such as the one a trailing comma leaves.
            if (EmployeeID.Length != 0)
            {
                bool flag = false;
                for (int j = 0; j < lstWhiteList.Items.Count; j++)
                {
                    if (EmployeeID == lstWhiteList.Items[j].Value && EmployeeName == lstWhiteList.Items[j].Text)
                    {
                        flag = true;
                        break;
                    }
                }
                if (!flag)
                {
                    lstWhiteList.Items.Add(new ListItem(EmployeeName, EmployeeID));
                }
            }
        }
    }

    private void ChooseBlack_SelectClick(object sender, EventArgs e)
    {
        divMain.Visible = true;
        LayerShow.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");
    }

    /// <summary>
    /// Same merge as the white-list handler, but into the black list box.
    /// </summary>
    private void SaveBlackSelected_SelectClick(object sender, string employeeID, string employeeName)
    {
        divMain.Visible = true;
        LayerShow.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");

        string[] EmployeeIDs = employeeID.Split(',');
        string[] EmployeeNames = employeeName.Split(',');
        for (int i = 0; i < EmployeeIDs.Length; i++)
        {
            string EmployeeID = EmployeeIDs[i];
            string EmployeeName = EmployeeNames[i];
            if (EmployeeID.Length != 0)
            {
                bool flag = false;
                for (int j = 0; j < lstBlackList.Items.Count; j++)
                {
                    if (EmployeeID == lstBlackList.Items[j].Value && EmployeeName == lstBlackList.Items[j].Text)
                    {
                        flag = true;
                        break;
                    }
                }
                if (!flag)
                {
                    lstBlackList.Items.Add(new ListItem(EmployeeName, EmployeeID));
                }
            }
        }
    }

    #region 得到选中的每个节点
    /// <summary>
    /// Position ID
    /// </summary>
    /// <returns></returns>
    private string[] GetPosition()
    {
        // Rebuilds a comma-terminated list of checked leaf names in view state on each call.
        ViewState["positionname"] = "";
        
        // The array is sized to all checked nodes, but only leaves fill their slot. Slots for
        // checked nodes that have children stay null, so callers may receive null entries.
        string[] positionIds = new string[TreeView1.CheckedNodes.Count];
        if (positionIds.Length > 0)
        {
            for (int i = 0; i < positionIds.Length; i++)
            {
                if (TreeView1.CheckedNodes[i].ChildNodes.Count == 0)
                {
                    positionIds[i] = TreeView1.CheckedNodes[i].Value;
                    ViewState["positionname"] = ViewState["positionname"] + TreeView1.CheckedNodes[i].Text + ",";
                }                    
            }
        }
        return positionIds;
    }
    /// <summary>
    /// BLACKLIST
    /// </summary>
    /// <returns></returns>
    public string[] GetBlackLists()
    {
        // Collects every black-list value in list order and keeps the matching names in view state
        // with a trailing comma each.
        ViewState["blackname"] = "";
        string[] blackIds = new string[lstBlackList.Items.Count];
        if (blackIds.Length > 0)
        {
            for (int i = 0; i < blackIds.Length; i++)
            {
                blackIds[i] = lstBlackList.Items[i].Value;
                ViewState["blackname"] = ViewState["blackname"] + lstBlackList.Items[i].Text + ",";
            }
        }
        return blackIds;
    }
    /// <summary>
    /// WHITELIST
    /// </summary>
    /// <returns></returns>
    public string[] GetWhiteLists()
    {
        // Same as GetBlackLists, but for the white list box.
        ViewState["whitename"] = "";
        string[] whiteIds = new string[lstWhiteList.Items.Count];
        if (whiteIds.Length > 0)
        {
            for (int i = 0; i < whiteIds.Length; i++)
            {
                whiteIds[i] = lstWhiteList.Items[i].Value;
                ViewState["whitename"] = ViewState["whitename"] + lstWhiteList.Items[i].Text + ",";
            }
        }
        return whiteIds;
    }
    #endregion

    #region 清空多选列表框
    //清空多选列表框
    /// <summary>
    /// 清空多选列表框
    /// </summary>
    /// <param name="lsbox"></param>
    static void CleareListBox(ListControl lsbox)
    {
        // Builds comma-joined IDs and names of the selected items, then removes each pair by
        // equality. ListItem equality compares both text and value, so a new ListItem matches an
        // existing item that has the same text and value.
        string StringID = "";
        string StringName = "";
        foreach (ListItem llist in lsbox.Items)
        {
            if (llist.Selected)
            {
                StringID += llist.Value + ",";
                StringName += llist.Text + ",";
            }
        }
        // When nothing is selected, this leaves an empty string, and Split then gives one empty
        // entry whose removal only matches an item with empty text and value.
        StringID = StringID.TrimEnd(',');
        string[] IDs = StringID.Split(',');
        StringName = StringName.TrimEnd(',');
        string[] Names = StringName.Split(',');
        for (int i = 0; i < IDs.Length; i++)
        {
            lsbox.Items.Remove(new ListItem(Names[i], IDs[i]));
        }
    }
    #endregion
   
    public string GetUserPos(string UserId)
    {
        return client.GetUserPosition(UserId);
    }

    private void BindRoot()
    {
        TreeView1.Nodes.Clear();
        // Roots come from the organization types whose predecessor type is "0". Each organization
        // of such a type becomes a top-level node and is then filled recursively.
        IList<OrganizationType> oList = client.GetOrganizationTypeListByPreTypeId("0");
        for (int i = 0; i < oList.Count; i++)
        {
            IList<Organization> oTypeList = client.GetOrganizationListByTypeId(oList[i].ID);
            for (int j = 0; j < oTypeList.Count; j++)
            {
                TreeNode tnRoot = new TreeNode();
                tnRoot.Text = oTypeList[j].CName;
                tnRoot.Value = oTypeList[j].ID;

                TreeView1.Nodes.Add(tnRoot);
                // Pre-checks the node from _dt before its children are added, so every level is
                // matched against the saved conditions.
                BindTreeNode(tnRoot);
                BindSubNode(tnRoot, oTypeList[j].ID);
            }
        }
    }

    private void BindData()
    {
        string conditionValue = "";
        User user;
        // Rows saved under condition type "4" are shown in the white list, and rows under "5" in
        // the black list. Each row's ConditionValue is used as a user ID, and users the service
        // does not return are skipped.
        DataTable dt = LMS.BFL.PlanBFL.Instance.GetQueryConditionValue(1, "4", int.Parse(Request.QueryString["Id"])).Tables[0];
        if (dt.Rows.Count > 0)
        {
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                conditionValue = dt.Rows[j]["ConditionValue"].ToString();
                user = client.GetUserById(conditionValue);
                if (user != null)
                {
                    lstWhiteList.Items.Add(new ListItem(user.UserCName + user.UserEName, conditionValue));
                }
            }
        }

        conditionValue = "";
        dt = LMS.BFL.PlanBFL.Instance.GetQueryConditionValue(1, "5", int.Parse(Request.QueryString["Id"])).Tables[0];
        if (dt.Rows.Count > 0)
        {
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                conditionValue = dt.Rows[j]["ConditionValue"].ToString();
                user = client.GetUserById(conditionValue);
                if (user != null)
                {
                    lstBlackList.Items.Add(new ListItem(user.UserCName + user.UserEName, conditionValue));
                } 
            }
        }
    }

    /// <summary>
    /// 绑定子节点
    /// </summary>
    /// <param name="node">父节点</param>
    /// <param name="strPreID">父节点ID</param>
    private void BindSubNode(TreeNode node, string strPreID)
    {
        // Depth-first recursion. Each child is added, pre-checked and then given its own children,
        // so the depth of the tree equals the depth of the organization data.
        IList<Organization> oSubList = client.GetOrganizationListByPreId(strPreID);
        for (int j = 0; j < oSubList.Count; j++)
        {
            TreeNode tn = new TreeNode();
            tn.Text = oSubList[j].CName;
            tn.Value = oSubList[j].ID;
            node.ChildNodes.Add(tn);
            BindTreeNode(tn);
            BindSubNode(tn, oSubList[j].ID);
        }
        // Runs after every level is filled, so the finished tree is shown fully expanded.
        TreeView1.ExpandAll();
    }

    /// <summary>
    /// 绑定树结构
    /// </summary>
    private void BindTreeNode(TreeNode tn)
    {
        // Relies on Page_Load having filled _dt in the same request. A node is checked when its
        // value equals any row's ConditionValue.
        DataTable dt = _dt;
        if (dt.Rows.Count > 0)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (tn.Value == dt.Rows[i]["ConditionValue"].ToString())
                {
                    tn.Checked = true;
                }
            }
        }
    }

    protected void TreeView1_SelectedNodeChanged(object sender, EventArgs e)
    {
        // Clicking a node's text toggles its check box and gives all of its descendants the same
        // new state.
        TreeNode tn = TreeView1.SelectedNode;

        if (tn.Checked == true)
        {
            tn.Checked = false;
            CheckSubNode(tn.ChildNodes, false);
        }
        else
        {
            tn.Checked = true;
            CheckSubNode(tn.ChildNodes, true);
        }
    }

    /// <summary>
    /// 设置子节点的选择状态
    /// </summary>
    /// <param name="tns"></param>
    /// <param name="IsChecked"></param>
    private static void CheckSubNode(TreeNodeCollection tns, bool IsChecked)
    {
        for (int i = 0; i < tns.Count; i++)
        {
            tns[i].Checked = IsChecked;
            CheckSubNode(tns[i].ChildNodes, IsChecked);            
        }
    }

    /// <summary>
    /// 设置父节点的选择状态
    /// </summary>
    /// <param name="tn"></param>
    /// <param name="IsChecked"></param>
    private static void CheckParentNode(TreeNode tn, bool IsChecked)
    {
        // Sets this node and every ancestor up to the root to the given state.
        tn.Checked = IsChecked;
        if (tn.Parent != null)
        {
            CheckParentNode(tn.Parent, IsChecked);
        }
    }

    /// <summary>
    /// 选中子节点 父节点也被自动选中
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void TreeView1_TreeNodeCheckChanged(object sender, TreeNodeEventArgs e)
    {
        // After any check change, every checked node's ancestors are checked as well, so a checked
        // leaf always has a checked path above it.
        TreeNodeCollection tns = TreeView1.CheckedNodes;
        for (int i = 0; i < tns.Count; i++)
        {
            if (tns[i].Checked && tns[i].Parent != null)
            {
                CheckParentNode(tns[i].Parent, true);
            }
        }
    }

    protected void btnWhiteAdd_Click(object sender, EventArgs e)
    {
        LayerShow.Style.Add("display", "block");
        LayerAll.Style.Add("display", "block");
        ChooseUserWhite.Visible = true;
        ChooseUserBlack.Visible = false;
        // Hides the main area and shows the overlay with the white-list picker; the picker's
        // confirm or cancel handler restores divMain.
        divMain.Visible = false;
    }

    protected void btnWhiteRemove_Click(object sender, EventArgs e)
    {
        CleareListBox(lstWhiteList);
    }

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

    protected void btnShow_Click(object sender, EventArgs e)
    {
        BindShowGrid();
    }

    /// <summary>
    /// 搜索出符合条件的人员
    /// </summary>
    /// <returns></returns>
    private void BindShowGrid()
    {
        // Only checked leaf nodes count as positions. For example, leaves "A" and "B" build "A,B,"
        // and trimming gives "A,B".
        if (strBottomTypeId != null)
        {
            //得到最终选中的节点的IDs
            string positions = "";
            for (int i = 0; i < TreeView1.CheckedNodes.Count; i++)
            {
                if (TreeView1.CheckedNodes[i].ChildNodes.Count == 0)
                {
                    positions = positions + TreeView1.CheckedNodes[i].Value + ",";
                }
            }
            positions = positions.TrimEnd(',');

            string whites = "";
            foreach (ListItem item in lstWhiteList.Items)
            {
                // Empty values are skipped so they add no blank entries to the comma lists sent to
                // the service.
                if (item.Value.Length != 0)
                    whites = whites + item.Value + ",";
            }

            string blacks = "";
            foreach (ListItem item in lstBlackList.Items)
            {
                if (item.Value.Length != 0)
                    blacks = blacks + item.Value + ",";
            }

            IList<User> users = client.GetUserByPosition(this.strBottomTypeId, positions.TrimEnd(','), blacks.TrimEnd(','), whites.TrimEnd(','));
            // The result is stored so that paging and row removal can rebind without calling the
            // service again.
            Session["users"] = users;
            myAspNetPager.RecordCount = users.Count;
            myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";

            gvUser.DataSource = users;
            gvUser.DataBind();
        }
    }

    protected void gvUser_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "Remove")
        {
            var c = e.CommandSource as Control;
            GridView gv = sender as GridView;
            // The clicked control's naming container is its GridViewRow, and that row's index
            // selects the data key holding the user ID.
            GridViewRow gvr = (GridViewRow)c.NamingContainer;
            int iCur = gvr.RowIndex;
            string ID = gv.DataKeys[iCur].Value.ToString();
            // Uses the list stored by BindShowGrid or an earlier removal.
            IList<User> users = (IList<User>)Session["users"];
            if (users.Count > 0)
            {
                User curUser = users.FirstOrDefault(x => x.ID == ID);
                bool flag = false;
                string strID = ID;
                // The list text is built as "CName(EName)", and the duplicate check compares both
                // this text and the ID.
                string strName = curUser.UserCName + "(" + curUser.UserEName + ")";
                for (int i = 0; i < lstBlackList.Items.Count; i++)
                {
                    if (strID == lstBlackList.Items[i].Value && strName == lstBlackList.Items[i].Text)
                    {
                        flag = true;
                        break;
                    }
                }
                if (!flag)
                {
                    lstBlackList.Items.Add(new ListItem(strName, strID));
                }
                // Drops the removed user from the stored result so the grid and record count
                // shrink by one.
                Session["users"] = users.Where(x => x.ID != ID).ToList();
                BindGridRemoved();
            }
        }
    }

    private void BindGridRemoved()
    {
        IList<User> users = (IList<User>)Session["users"];
        myAspNetPager.RecordCount = users.Count;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";

        gvUser.DataSource = users;
        gvUser.DataBind();
    }

    protected void AspNetPager1_PageChanging(Object src, PageChangingEventArgs e)
    {
        // The pager counts pages from 1 and the GridView from 0, so pager page 3 becomes grid
        // index 2.
        gvUser.PageIndex = e.NewPageIndex - 1;
        myAspNetPager.CurrentPageIndex = e.NewPageIndex;

        IList<User> users = (IList<User>)Session["users"];
        gvUser.DataSource = users;
        gvUser.DataBind();
    }

    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("PlanLFRM.aspx");
    }
}
