/*
 * Edits a plan's query conditions: a checkbox tree of organization units, plus a white list and a
 * black list of users, all keyed by the "type" and "ComeId" query-string values. Each request
 * loads the bottom organization type and the saved unit rows into _dt. On first load the tree is
 * built recursively from the authority service, with nodes pre-checked from _dt, and both list
 * boxes are filled. Two user pickers open in an overlay and append to the lists. The preview grid
 * keeps its users in Session["users"], so paging and row removal rebind without another service
 * call.
 */
using LMS.BFL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using SMART_Authority.Model;
using System.Web.Profile;
using SMART.Web.Tool;

public partial class UserControls_ChooseUserQuery : LMS.PageBase, IRequiresSessionState
{
    /// <summary>
    /// ID of the bottom organization type, set on every request in Page_Load; it stays "" when the
    /// service reports no bottom node, because Page_Load returns early.
    /// </summary>
    private string strBottomTypeId = "";
    private readonly AuthorityServiceClient client = new AuthorityServiceClient();
    /// <summary>
    /// Saved unit condition rows for this plan, reloaded on every request; BindTreeNode reads it,
    /// so it must be filled before BindRoot runs.
    /// </summary>
    private DataTable _dt;

    /// <summary>
    /// 页面加载事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Handlers are attached on every load, postbacks included, because event subscriptions do
        // not survive between requests.
        this.ChooseUserWhite.MutiChoose = true;
        ChooseUserWhite.CancelValueEvent += new CancelChooseHandler(ChooseWhite_SelectClick);
        ChooseUserWhite.ConfirmValueEvent += new ConfirmChooseHandler(SaveWhiteSelected_SelectClick);
        this.ChooseUserBlack.MutiChoose = true;
        ChooseUserBlack.CancelValueEvent += new CancelChooseHandler(ChooseBlack_SelectClick);
        ChooseUserBlack.ConfirmValueEvent += new ConfirmChooseHandler(SaveBlackSelected_SelectClick);
        OrganizationType type = client.GetBottomNode();
        // With no bottom node the alert is registered and the method returns before _dt and any
        // binding, so the tree and the lists stay empty.
        if (type == null)
        {
            ScriptManager.RegisterStartupScript(this.UpdatePanel2, this.GetType(), "click", "alert('底层机构没有设置！请先设置！')", true);
            return;
        }
        this.strBottomTypeId = type.ID;
        // int.Parse throws when "type" or "ComeId" is missing or not numeric, so both must be
        // present in the URL.
        int planType = int.Parse(Request.QueryString["type"].ToString());
        switch (planType)
        {
            case 3:
                // Rows come back for the bottom type ID; their ConditionValue is compared with
                // tree node values to decide which units start checked.
                _dt = PlanBFL.Instance.GetQueryConditionValue(planType, strBottomTypeId, int.Parse(Request.QueryString["ComeId"])).Tables[0];
                break;
            default:
                _dt = PlanBFL.Instance.GetQueryConditionValue(planType, strBottomTypeId, int.Parse(Request.QueryString["ComeId"])).Tables[0];
                break;
        }
        // On postback the tree checks and list items come back from view state, and binding again
        // would append duplicate list entries and overwrite the user's checks.
        if (!IsPostBack)
        {
            BindRoot();
            BindData();
        }
    }

    /// <summary>
    /// Sends the checked leaf units and both user lists to PlanBFL in one call; any exception only
    /// shows the failure message, with no detail.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        if (strBottomTypeId != null)
        {
            string strTypeID = strBottomTypeId;
            // These three helpers also write comma-terminated display names into ViewState as a
            // side effect.
            string[] arrReId = GetPosition();
            string[] strWhiteList = GetWhiteLists();
            string[] strBlackList = GetBlackLists();
            int planType = int.Parse(Request.QueryString["type"].ToString());
            try
            {
                PlanBFL.Instance.Set_Right_QueryCondition(int.Parse(Request.QueryString["ComeId"]), planType, strTypeID, arrReId, strWhiteList, strBlackList);
                SMART.Web.Tool.js.MessageBox(this, "保存成功");
            }
            catch
            {
                SMART.Web.Tool.js.MessageBox(this, "保存失败");
            }
        }
    }

    /// <summary>
    /// Cancel from the white picker: hides both overlay layers and shows the main panel again,
    /// undoing btnWhiteAdd_Click.
    /// </summary>
    private void ChooseWhite_SelectClick(object sender, EventArgs e) 
    {
        divMain.Visible = true;
        this.LayerShow.Style.Add("display", "none");
        this.LayerAll.Style.Add("display", "none");
    }

    /// <summary>
    /// The picker returns parallel comma-separated IDs and names, for example "7,9" and "Ann,Bo".
    /// Each pair is added unless an item with the same value and text exists. Names must split into
    /// at least as many parts as IDs, or indexing strEmpNames throws.
    /// </summary>
    private void SaveWhiteSelected_SelectClick(object sender, string employeeID, string employeeName)
    {
        divMain.Visible = true;
        this.LayerShow.Style.Add("display", "none");
        this.LayerAll.Style.Add("display", "none");
        string[] strEmpIDs = employeeID.Split(',');
        string[] strEmpNames = employeeName.Split(',');
        for (int i = 0; i < strEmpIDs.Length; i++) 
        {

            string strempd = strEmpIDs[i];
            string strempname = strEmpNames[i];
            // Empty parts, such as the one a trailing comma produces, are skipped.
            if (strempd.Length == 0)
                continue;
            // Set to true when the pair is already in the list, which blocks the add.
            bool adds = false;
            for (int j = 0; j < lstWhiteList.Items.Count; j++)
            {
                if (strempd == lstWhiteList.Items[j].Value && strempname == lstWhiteList.Items[j].Text)
                {
                    adds = true;
                    break;
                }
            }
            if (!adds)
            {
                lstWhiteList.Items.Add(new ListItem(strempname, strempd));
            }
        }
    }

    private void ChooseBlack_SelectClick(object sender, EventArgs e)
    {
        divMain.Visible = true;
        this.LayerShow.Style.Add("display", "none");
        this.LayerAll.Style.Add("display", "none");
    }

    /// <summary>
    /// Same merge as the white-list confirm, applied to lstBlackList.
    /// </summary>
    private void SaveBlackSelected_SelectClick(object sender, string employeeID, string employeeName) 
    {
        divMain.Visible = true;
        this.LayerShow.Style.Add("display", "none");
        this.LayerAll.Style.Add("display", "none");
        string[] strEmpIDs = employeeID.Split(',');
        string[] strEmpNames = employeeName.Split(',');
        for (int i = 0; i < strEmpIDs.Length; i++)
        {

            string strempd = strEmpIDs[i];
            string strempname = strEmpNames[i];
            if (strempd.Length == 0)
                continue;
            bool adds = false;
            for (int j = 0; j < lstBlackList.Items.Count; j++)
            {
                if (strempd == lstBlackList.Items[j].Value && strempname == lstBlackList.Items[j].Text)
                {
                    adds = true;
                    break;
                }
            }
            if (!adds)
            {
                lstBlackList.Items.Add(new ListItem(strempname, strempd));
            }
        }
    }

    /// <summary>
    /// The array is sized to all checked nodes, but only leaf nodes write their value. For checked
    /// leaves "East" and "West", ViewState["positionname"] becomes "East,West,".
    /// </summary>
    private string[] GetPosition()
    {
        ViewState["positionname"] = "";
        string[] arrReId = new string[TreeView1.CheckedNodes.Count];
        if (arrReId.Length > 0)
        {
            for (int i = 0; i < arrReId.Length; i++)
            {
                if (TreeView1.CheckedNodes[i].ChildNodes.Count == 0)
                {
                    arrReId[i] = TreeView1.CheckedNodes[i].Value;
                    ViewState["positionname"] += TreeView1.CheckedNodes[i].Text + ",";
                }
            }
        }
        return arrReId;
    }

    /// <summary>
    /// Returns every item value in list order, selected or not; for no items it returns an empty
    /// array and an empty name string.
    /// </summary>
    public string[] GetBlackLists()
    {
        ViewState["blackname"] = "";
        string[] array = new string[lstBlackList.Items.Count];
        if (array.Length > 0)
        {
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = lstBlackList.Items[i].Value;
                ViewState["blackname"] += lstBlackList.Items[i].Text + ",";
            }
        }
        return array;
    }

    /// <summary>
    /// Same as GetBlackLists, reading lstWhiteList into ViewState["whitename"].
    /// </summary>
    public string[] GetWhiteLists()
    {
        ViewState["whitename"] = "";
        string[] array = new string[lstWhiteList.Items.Count];
        if (array.Length > 0)
        {
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = lstWhiteList.Items[i].Value;
                ViewState["whitename"] += lstWhiteList.Items[i].Text + ",";
            }
        }
        return array;
    }

    /// <summary>
    /// Removes only the selected items. Their values and texts are joined, then split back into
    /// parallel arrays, and each pair is removed by a new ListItem, which matches on both Text and
    /// Value. Selected ("Ann","12") and ("Bo","15") give "12,15" and "Ann,Bo", so both are removed.
    /// </summary>
    private static void CleareListBox(ListControl lsbox)
    {
        string s = "";
        string t = "";
        foreach (ListItem o in lsbox.Items)
        {
            if (o.Selected)
            {
                s = s + o.Value + ",";
                t = t + o.Text + ",";
            }
        }
        s = s.TrimEnd(new[] { ',' });
        string[] arrs = s.Split(new[] { ',' });
        t = t.TrimEnd(new[] { ',' });
        string[] arrt = t.Split(new[] { ',' });
        for (int i = 0; i < arrs.Length; i++)
        {
            lsbox.Items.Remove(new ListItem(arrt[i], arrs[i]));
        }
    }

    /// <summary>
    /// Returns the position text the authority service reports for one user ID.
    /// </summary>
    public string GetUserPos(string UserId)
    {
        return client.GetUserPosition(UserId);
    }

    /// <summary>
    /// 绑定树跟节点
    /// </summary>
    private void BindRoot()
    {
        // Cleared first so a rebuild does not append a second copy of the tree.
        TreeView1.Nodes.Clear();
        //获取所有根节点
        IList<OrganizationType> rootOeTs = client.GetOrganizationTypeListByPreTypeId("0");
        // Root types are those whose preceding type ID is "0". Every organization of each root
        // type becomes a top-level node, and its subtree is then added depth-first.
        for (int i = 0; i < rootOeTs.Count; i++)
        {
            IList<SMART_Authority.Model.Organization> rootOes = client.GetOrganizationListByTypeId(rootOeTs[i].ID);
            for(int j=0;j<rootOes.Count;j++)
            {
                TreeNode rootTn = new TreeNode() { Text = rootOes[j].CName, Value = rootOes[j].ID };
                TreeView1.Nodes.Add(rootTn);
                //选中底层机构
                BindTreeNode(rootTn);
                BindSubNode(rootTn, rootOes[j].ID);
            }
        }
    }
    /// <summary>
    /// Each saved ConditionValue is treated as a user ID and looked up; IDs with no matching user
    /// are skipped. The display text is the Chinese name followed directly by the English name.
    /// </summary>
    private void BindData()
    {
        //获取白名单
        DataTable dt = PlanBFL.Instance.GetQueryConditionValue(int.Parse(Request.QueryString["type"]), "4", int.Parse(Request.QueryString["ComeId"])).Tables[0];
        if (dt.Rows.Count > 0)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                User user = client.GetUserById(dt.Rows[i]["ConditionValue"].ToString());
                if (user != null)
                    lstWhiteList.Items.Add(new ListItem(user.UserCName + user.UserEName, dt.Rows[i]["ConditionValue"].ToString()));
            }
        }
        //获取黑名单
        dt = PlanBFL.Instance.GetQueryConditionValue(int.Parse(Request.QueryString["type"]), "5", int.Parse(Request.QueryString["ComeId"])).Tables[0];
        if (dt.Rows.Count > 0)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                User user = client.GetUserById(dt.Rows[i]["ConditionValue"].ToString());
                if (user != null)
                    lstBlackList.Items.Add(new ListItem(user.UserCName + user.UserEName, dt.Rows[i]["ConditionValue"].ToString()));
            }
        }
    }
    /// <summary>
    /// Depth-first: each child is pre-checked from _dt before its own children are added. ExpandAll
    /// runs once per visited node, so the finished tree is fully expanded.
    /// </summary>
    private void BindSubNode(TreeNode node, string strPreID)
    {
        IList<SMART_Authority.Model.Organization> chileOes = client.GetOrganizationListByPreId(strPreID);
        for (int i = 0; i < chileOes.Count; i++)
        {
            TreeNode subTn = new TreeNode() { Text = chileOes[i].CName, Value = chileOes[i].ID };
            node.ChildNodes.Add(subTn);
            BindTreeNode(subTn);
            BindSubNode(subTn, chileOes[i].ID);
        }
        TreeView1.ExpandAll();
    }
    /// <summary>
    /// 选中底层机构
    /// </summary>
    /// <param name="tn"></param>
    private void BindTreeNode(TreeNode tn)
    {
        // Checks the node if any row's ConditionValue equals its value; it never unchecks, so a
        // node left unmatched keeps its default state.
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

    /// <summary>
    /// 树控件选中的节点改变时发生
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void TreeView1_SelectedNodeChanged(object sender, EventArgs e)
    {
        // Clicking a node's text toggles its check, and CheckSubNode gives every descendant the
        // same state.
        TreeNode tn = TreeView1.SelectedNode;
        if (tn.Checked)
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
    /// Recursively sets every descendant, not only direct children.
    /// </summary>
    private static void CheckSubNode(TreeNodeCollection tns, bool IsChecked)
    {
        for (int i = 0; i < tns.Count; i++)
        {
            tns[i].Checked = IsChecked;
            CheckSubNode(tns[i].ChildNodes, IsChecked);
        }
    }
    /// <summary>
    /// Sets the state on the node and on each ancestor up to the root.
    /// </summary>
    private static void CheckParentNode(TreeNode tn, bool IsChecked)
    {
        tn.Checked = IsChecked;
        if (tn.Parent != null)
        {
            CheckParentNode(tn.Parent, IsChecked);
        }
    }

    /// <summary>
    /// 树控件节点 check 状态发生变化时发生，选中节点时同时选中其上级节点
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void TreeView1_TreeNodeCheckChanged(object sender, TreeNodeEventArgs e)
    {
        // Runs over all checked nodes, not just the changed one, and pushes checked upward.
        // Unchecking a leaf leaves its ancestors checked.
        TreeNodeCollection tns = TreeView1.CheckedNodes;
        for (int i = 0; i < tns.Count; i++)
        {
            if (tns[i].Checked && tns[i].Parent != null)
                CheckParentNode(tns[i].Parent, true);
        }
    }
    /// <summary>
    /// Shows the overlay with only the white picker and hides the main panel; the picker's confirm
    /// and cancel handlers reverse this.
    /// </summary>
    protected void btnWhiteAdd_Click(object sender, EventArgs e)
    {
        this.LayerShow.Style.Add("display", "block");
        this.LayerAll.Style.Add("display", "block");
        this.ChooseUserWhite.Visible = true;
        this.ChooseUserBlack.Visible = false;
        divMain.Visible = false;
    }
    protected void btnWhiteRemove_Click(object sender, EventArgs e)
    {
        CleareListBox(lstWhiteList);
    }
    protected void btnBlackAdd_Click(object sender, EventArgs e)
    {
        this.LayerShow.Style.Add("display", "block");
        this.LayerAll.Style.Add("display", "block");
        this.ChooseUserWhite.Visible = false;
        this.ChooseUserBlack.Visible = true;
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
    /// Builds comma lists of checked leaf IDs, white IDs and black IDs, skipping empty values; for
    /// example leaves 3 and 8 give "3,8". The service result is cached in Session["users"] for
    /// paging and removal, and the pager count is set from it.
    /// </summary>
    private void BindShowGrid()
    {
        if (strBottomTypeId != null)
        {
            string posid = "";
            for (int i = 0; i < TreeView1.CheckedNodes.Count; i++)
            {
                if (TreeView1.CheckedNodes[i].ChildNodes.Count == 0)
                {
                    posid += TreeView1.CheckedNodes[i].Value + ",";
                }
            }
            posid = posid.TrimEnd(new[] { ',' });
            string white = "";
            foreach (ListItem item in lstWhiteList.Items)
            {
                if (item.Value.Length == 0)
                    continue;
                white += item.Value + ",";
            }
            string black = "";
            foreach (ListItem item in lstBlackList.Items)
            {
                if (item.Value.Length == 0)
                    continue;
                black += item.Value + ",";
            }

            IList<User> users = client.GetUserByPosition(strBottomTypeId, posid.TrimEnd(new[] { ',' }), black.TrimEnd(new[] { ',' }), white.TrimEnd(new[] { ',' }));
            Session["users"] = users;
            myAspNetPager.RecordCount = users.Count;
            myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
            gvUser.DataSource = users;
            gvUser.DataBind();
        }
    }
    /// <summary>
    /// "Remove" takes the row's data key as the user ID, adds that user to the black list unless it
    /// is already there, then drops the user from the cached list and rebinds. Session["users"]
    /// must already hold the user, since its names are read for the list text.
    /// </summary>
    protected void gvUser_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "Remove")
        {
            Control c = e.CommandSource as Control;
            GridView gridView = sender as GridView;
            GridViewRow gridViewRow = c.NamingContainer as GridViewRow;
            int rowIndex = gridViewRow.RowIndex;
            string reId = gridView.DataKeys[rowIndex].Value.ToString();

            IList<User> users = (IList<User>)Session["users"];
            if (users.Count > 0)
            {
                var user = users.FirstOrDefault(x => x.ID == reId);
                string strempd = reId;
                string strempname = user.UserCName + user.UserEName;
                bool adds = false;
                for (int j = 0; j < lstBlackList.Items.Count; j++)
                {
                    if (strempd == lstBlackList.Items[j].Value && strempname == lstBlackList.Items[j].Text)
                    {
                        adds = true;
                        break;
                    }
                }
                if (!adds)
                {
                    lstBlackList.Items.Add(new ListItem(strempname, strempd));
                }
                // The filtered copy replaces the cached list, so later paging no longer shows the
                // removed user.
                Session["users"] = users.Where(x => x.ID != reId).ToList();
                BindGridRemoved();
            }
        }
    }

    /// <summary>
    /// Rebinds the grid and record count from the cached list only, with no service call.
    /// </summary>
    private void BindGridRemoved()
    {
        IList<User> users = (IList<User>)Session["users"];
        myAspNetPager.RecordCount = users.Count;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        gvUser.DataSource = users;
        gvUser.DataBind();
    }

    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        // The pager counts from 1 and the GridView from 0, so pager page 2 becomes PageIndex 1.
        // The full cached list is rebound and the GridView selects that page's rows.
        gvUser.PageIndex = e.NewPageIndex - 1;//此句解决了每页多显示gridview 一行的问题
        myAspNetPager.CurrentPageIndex = e.NewPageIndex;
        IList<User> users = (IList<User>)Session["users"];
        gvUser.DataSource = users;
        gvUser.DataBind();
    }
    protected void btnReturn_Click(object sender, EventArgs e)
    {

    }
}
