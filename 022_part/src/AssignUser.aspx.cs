/*
 * Lets an operator choose the learners targeted by the plan in query value "id". Targets come from
 * organization nodes checked in a tree plus white and black lists of users, saved as condition
 * type 3 through PlanBFL. Every request fetches the bottom organization type and the conditions
 * stored under it into _dt, which tree binding uses to pre-check nodes; the tree and lists are
 * bound only on the first load, and view state carries them afterwards. Two user choosers fill the
 * lists through confirm events. The preview grid caches the matching users in Session["users"],
 * and both its Remove command and paging work from that cache.
 */
using System;
using System.Data;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using LMS.Model;
using SMART_Authority.Model;
using System.Collections.Generic;

public partial class Course_AssignUser : System.Web.UI.Page
{
    /// <summary>
    /// Authority service client, used for organizations, users and positions throughout the page.
    /// </summary>
    AuthorityServiceClient client = new AuthorityServiceClient();
    /// <summary>
    /// ID of the bottom organization type, set on each load and passed as the limit object when
    /// saving and previewing.
    /// </summary>
    string strBottomTypeId = string.Empty;
    /// <summary>
    /// Conditions already stored for this plan under the bottom type; BindTreeNode compares node
    /// values against its ConditionValue column.
    /// </summary>
    DataTable _dt;

    protected void Page_Load(object sender, EventArgs e)
    {
        //选项赋值

        ChooseUserWhite.MutiChoose = true;
        // Handlers are attached on every request, postbacks included, because event subscriptions
        // are not kept between requests.
        ChooseUserWhite.CancelValueEvent += new CancelChooseHandler(ChooseWhite_SelectClick);
        ChooseUserWhite.ConfirmValueEvent += new ConfirmChooseHandler(SaveWhiteSelected_SelectClick);
        ChooseUserBlack.MutiChoose = true;
        ChooseUserBlack.CancelValueEvent += new CancelChooseHandler(ChooseBlack_SelectClick);
        ChooseUserBlack.ConfirmValueEvent += new ConfirmChooseHandler(SaveBlackSelected_SelectClick);
        //树形控件底层结构获取
        OrganizationType BottomType = client.GetBottomNode();
        // Without a bottom type, the page shows an alert and returns early, leaving
        // strBottomTypeId empty, _dt unset and the first-load binding skipped.
        if (BottomType == null)
        {
            ScriptManager.RegisterStartupScript(UpdatePanel2, this.GetType(), "click", "art.dialog( {content:'底层机构没有设置！请先设置！',lock:true,icon:'alert',width:'200px'},function(){ return true; });", true);
            return;
        }
        strBottomTypeId = BottomType.ID;

        _dt = PlanBFL.Instance.GetQueryConditionValue(3, strBottomTypeId, int.Parse(Request.QueryString["id"])).Tables[0];
        if (!Page.IsPostBack)
        {
            //树形控件根节点绑定
            BindRoot();
            //二级管理数据绑定
            BindData();
        }
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        //limit object
        if (strBottomTypeId != null)
        {
            string limitobject = strBottomTypeId;
            //organization
            string[] organization = GetPosition();
            //whites
            string[] whites = GetWhiteLists();
            //blacks
            string[] blacks = GetBlackLists();
            //conditionTypeID
            int conditionTypeID = 3; //addlearner conditionTypeID:3
            try
            {
                // Saves the plan ID, condition type 3, the bottom type ID, the checked leaf nodes,
                // and the white and black user IDs in one call. Any exception shows the failure
                // message.
                PlanBFL.Instance.Set_Right_QueryCondition(int.Parse(Request.QueryString["id"]), conditionTypeID, limitobject, organization, whites, blacks);
                Js.InfoArtMsg(this, "保存成功", "succeed");
            }
            catch
            {
                Js.InfoArtMsg(this, "保存失败");
            }
        }
    }

    /// <summary>
    /// Cancelling the white chooser brings back the main area and hides both overlay layers opened
    /// by btnWhiteAdd_Click.
    /// </summary>
    private void ChooseWhite_SelectClick(object sender, EventArgs e)
    {
        divMain.Visible = true;
        LayerShow.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");
    }

    private void SaveWhiteSelected_SelectClick(object sender, string employeeID, string employeeName)
    {
        divMain.Visible = true;
        LayerShow.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");
        //判断是否已经存在
        //查找用户对应的用户名
        string[] empID = employeeID.Split(',');
        string[] empName = employeeName.Split(',');

        int i;
        // IDs and names are paired by position, so employeeName must split into at least as many
        // parts as employeeID; for example "3,5" with "Ann,Bo" adds two items. Empty IDs, such as
        // one produced by a trailing comma, are skipped.
        for (i = 0; i < empID.Length; i++)
        {
            string user = empID[i];
            string name = empName[i];
            if (user.Length != 0)
            {
                bool existflg = false;

                for (int j = 0; j < lstWhiteList.Items.Count; j++)
                {
                    // An item counts as a duplicate only when both value and text match, so the
                    // same ID with a different name is added again.
                    if (user == lstWhiteList.Items[j].Value && name == lstWhiteList.Items[j].Text)
                    {
                        existflg = true;
                        break;
                    }
                }
                if (existflg == false)
                {
                    lstWhiteList.Items.Add(new ListItem(name, user));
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
    /// Mirrors SaveWhiteSelected_SelectClick for the black list, with the same pairing and
    /// duplicate rules.
    /// </summary>
    private void SaveBlackSelected_SelectClick(object sender, string employeeID, string employeeName)
    {
        divMain.Visible = true;
        LayerShow.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");
        //判断是否已经存在
        //查找用户对应的用户名
        string[] empID = employeeID.Split(',');
        string[] empName = employeeName.Split(',');

        int i;
        for (i = 0; i < empID.Length; i++)
        {
            string user = empID[i];
            string name = empName[i];
            if (user.Length != 0)
            {
                bool existflg = false;

                for (int j = 0; j < lstBlackList.Items.Count; j++)
                {
                    if (user == lstBlackList.Items[j].Value && name == lstBlackList.Items[j].Text)
                    {
                        existflg = true;
                        break;
                    }
                }
                if (existflg == false)
                {
                    lstBlackList.Items.Add(new ListItem(name, user));
                }
            }
        }
    }

    /// <summary>
    /// 获得选中节点
    /// </summary>
    /// <returns></returns>
    private string[] GetPosition()
    {
        ViewState["positionname"] = "";
        // The array is sized to every checked node, but only leaf nodes (those with no children)
        // fill their slot. A checked parent with two checked leaves therefore gives three slots,
        // one of them null.
        string[] positions = new string[TreeView1.CheckedNodes.Count];
        if (positions.Length > 0)
        {
            //节点
            for (int i = 0; i < positions.Length; i++)
            {
                if (TreeView1.CheckedNodes[i].ChildNodes.Count == 0)
                {
                    positions[i] = TreeView1.CheckedNodes[i].Value;
                    // Leaf names are gathered comma-terminated in ViewState["positionname"], for
                    // example "A,B,".
                    ViewState["positionname"] = ViewState["positionname"] + TreeView1.CheckedNodes[i].Text + ",";
                }
            }
        }
        return positions;
    }

    /// <summary>
    /// 获得黑名单
    /// </summary>
    /// <returns></returns>
    public string[] GetBlackLists()
    {
        ViewState["blackname"] = "";
        // Returns every item value in list order, whether selected or not, and gathers the texts
        // comma-terminated in ViewState["blackname"].
        string[] selectedBlacks = new string[lstBlackList.Items.Count];
        if (selectedBlacks.Length > 0)
        {
            for (int i = 0; i < selectedBlacks.Length; i++)
            {
                selectedBlacks[i] = lstBlackList.Items[i].Value;
                ViewState["blackname"] = ViewState["blackname"] + lstBlackList.Items[i].Text + ",";
            }
        }
        return selectedBlacks;
    }

    /// <summary>
    /// 获得白名单
    /// </summary>
    /// <returns></returns>
    public string[] GetWhiteLists()
    {
        ViewState["whitename"] = "";
        // Same as GetBlackLists for the white list, with names kept in ViewState["whitename"].
        string[] selectedWhites = new string[lstWhiteList.Items.Count];
        if (selectedWhites.Length > 0)
        {
            for (int i = 0; i < selectedWhites.Length; i++)
            {
                selectedWhites[i] = lstWhiteList.Items[i].Value;
                ViewState["whitename"] = ViewState["whitename"] + lstWhiteList.Items[i].Text + ",";
            }
        }
        return selectedWhites;
    }

    /// <summary>
    /// 清除listbox项
    /// </summary>
    /// <param name="lsbox"></param>
    static void CleareListBox(ListControl lsbox)
    {
        //移除已选项后要重新指示
        string aa = "";
        string bb = "";
        // Selected values and texts are joined into two comma strings, then split back so that
        // each pair can be removed. ListItem equality compares both text and value. With nothing
        // selected, the split yields one empty pair, which removes only an item whose text and
        // value are both empty.
        foreach (ListItem item in lsbox.Items)
        {
            if (item.Selected)
            {
                aa += item.Value + ",";
                bb += item.Text + ",";
            }
        }
        string[] strarr1 = aa.TrimEnd(',').Split(',');//用于选择操作转换
        string[] strarr2 = bb.TrimEnd(',').Split(',');//用于选择操作转换
        for (int i = 0; i < strarr1.Length; i++)
        {
            lsbox.Items.Remove(new ListItem(strarr2[i], strarr1[i]));
        }
    }

    public string GetUserPos(string UserId)
    {
        // Returns whatever position text the authority service gives for this user ID.
        return client.GetUserPosition(UserId);
    }

    /// <summary>
    /// 树形控件基本结构绑定
    /// </summary>
    private void BindRoot()
    {
        // Root nodes are the organizations of every type whose previous type ID is "0". Each root
        // is pre-checked against _dt and then filled with its descendants recursively, so _dt must
        // already be loaded by Page_Load.
        TreeView1.Nodes.Clear();
        IList<OrganizationType> typeList = client.GetOrganizationTypeListByPreTypeId("0");
        for (int i = 0; i < typeList.Count; i++)
        {
            IList<Organization> orgList = client.GetOrganizationListByTypeId(typeList[i].ID);
            for (int j = 0; j < orgList.Count; j++)
            {
                TreeNode node = new TreeNode();
                node.Text = orgList[j].CName;
                node.Value = orgList[j].ID;
                TreeView1.Nodes.Add(node);
                BindTreeNode(node);//判断
                BindSubNode(node, orgList[j].ID);
            }
        }
    }

    /// <summary>
    /// 绑定白名单数据
    /// </summary>
    private void BindData()
    {
        #region 白名单
        // Stored whitelist user IDs are read under key "4" and blacklist IDs under key "5" for
        // this plan. Users the service cannot find are skipped, and the item text is the Chinese
        // name followed directly by the English name.
        DataSet ds = PlanBFL.Instance.GetQueryConditionValue(3, "4", int.Parse(Request.QueryString["Id"]));
        DataTable dt = ds.Tables[0];
        if (dt.Rows.Count > 0)
        {
            int i;
            for (i = 0; i < dt.Rows.Count; i++)
            {
                User user = client.GetUserById(dt.Rows[i]["ConditionValue"].ToString());
                if (user != null)
                {
                    lstWhiteList.Items.Add(new ListItem(user.UserCName + user.UserEName, dt.Rows[i]["ConditionValue"].ToString()));
                }
            }
        }
        #endregion
        #region 黑名单
        ds = PlanBFL.Instance.GetQueryConditionValue(3, "5", int.Parse(Request.QueryString["Id"]));
        dt = ds.Tables[0];
        if (dt.Rows.Count > 0)
        {
            int i;
            for (i = 0; i < dt.Rows.Count; i++)
            {
                User user = client.GetUserById(dt.Rows[i]["ConditionValue"].ToString());
                if (user != null)
                {
                    lstBlackList.Items.Add(new ListItem(user.UserCName + user.UserEName, dt.Rows[i]["ConditionValue"].ToString()));
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// 递归实现树形控件绑定
    /// </summary>
    /// <param name="node"></param>
    /// <param name="strPreID"></param>
    private void BindSubNode(TreeNode node, string strPreID)
    {
        // Depth-first: each child is added, pre-checked, then filled before its next sibling.
        // Recursion stops when the service returns no organizations for an ID.
        IList<Organization> orgList = client.GetOrganizationListByPreId(strPreID);
        for (int i = 0; i < orgList.Count; i++)
        {
            TreeNode tn = new TreeNode();
            tn.Text = orgList[i].CName;
            tn.Value = orgList[i].ID;
            node.ChildNodes.Add(tn);
            BindTreeNode(tn);//判断
            BindSubNode(tn, orgList[i].ID);
        }
        TreeView1.ExpandAll();
    }

    /// <summary>
    /// 节点binding
    /// </summary>
    /// <param name="tn"></param>
    private void BindTreeNode(TreeNode tn)
    {
        // Checks the node when its value equals any stored ConditionValue. It never unchecks, so a
        // node's default state stands when nothing matches.
        DataTable dt = _dt;
        if (dt.Rows.Count > 0)
        {
            int i = 0;
            for (i = 0; i < dt.Rows.Count; i++)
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
        // Clicking a node's text toggles its check box and sets every descendant to the same new
        // state.
        TreeNode selectedNode = TreeView1.SelectedNode;
        if (selectedNode.Checked == true)
        {
            selectedNode.Checked = false;
            CheckSubNode(selectedNode.ChildNodes, false);
        }
        else
        {
            selectedNode.Checked = true;
            CheckSubNode(selectedNode.ChildNodes, true);
        }
    }

    /// <summary>
    /// 递归设置子节点为选中或非选中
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
    /// 递归设置父节点为选中或非选中
    /// </summary>
    /// <param name="tn"></param>
    /// <param name="IsChecked"></param>
    private static void CheckParentNode(TreeNode tn, bool IsChecked)
    {
        // Sets the node and every ancestor up to the root to the same state.
        tn.Checked = IsChecked;
        if (tn.Parent != null)
        {
            CheckParentNode(tn.Parent, IsChecked);
        }
    }

    //由于父节点无法获取子节点是否全部选中的情况，所以，只要子节点选中，则其父节点自动被选
    protected void TreeView1_TreeNodeCheckChanged(object sender, TreeNodeEventArgs e)
    {
        TreeNodeCollection colNode;
        // Each checked node with a parent checks all of its ancestors. Unchecking a child never
        // unchecks its parents.
        colNode = TreeView1.CheckedNodes;
        for (int i = 0; i < colNode.Count; i++)
        {
            if (colNode[i].Checked == true && colNode[i].Parent != null)
            {
                CheckParentNode(colNode[i].Parent, true);
            }
        }
    }

    /// <summary>
    /// 添加白名单
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnWhiteAdd_Click(object sender, EventArgs e)
    {
        // Shows the overlay layers and the white chooser and hides the main area; the chooser's
        // cancel or confirm handler restores the main area.
        LayerShow.Style.Add("display", "block");
        LayerAll.Style.Add("display", "block");
        ChooseUserWhite.Visible = true;
        ChooseUserBlack.Visible = false;
        divMain.Visible = false;
    }

    /// <summary>
    /// 删除白名单
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnWhiteRemove_Click(object sender, EventArgs e)
    {
        // Removes only the selected items; nothing is saved until btnSave_Click.
        CleareListBox(lstWhiteList);
    }

    /// <summary>
    /// 添加黑名单
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnBlackAdd_Click(object sender, EventArgs e)
    {
        // Same as btnWhiteAdd_Click, but opens the black chooser instead.
        LayerShow.Style.Add("display", "block");
        LayerAll.Style.Add("display", "block");
        ChooseUserWhite.Visible = false;
        ChooseUserBlack.Visible = true;
        divMain.Visible = false;
    }

    /// <summary>
    /// 删除黑名单
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnBlackRemove_Click(object sender, EventArgs e)
    {
        CleareListBox(lstBlackList);
    }

    /// <summary>
    /// 根据机构query相应学习者信息
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnShow_Click(object sender, EventArgs e)
    {
        BindShowGrid();
    }


    /// <summary>
    /// bindGrid to show users
    /// </summary>
    private void BindShowGrid()
    {
        if (strBottomTypeId != null)
        {
            string org = "";
            //Convert organization to string organization
            int i;
            // Only checked leaf nodes count; for example, leaves "12" and "15" give "12,15".
            for (i = 0; i < TreeView1.CheckedNodes.Count; i++)
            {
                if (TreeView1.CheckedNodes[i].ChildNodes.Count == 0)
                {
                    org += TreeView1.CheckedNodes[i].Value + ",";
                }
            }
            org = org.TrimEnd(',');


            string whiteList = "";
            // Empty values are left out, and each list is joined with commas and trimmed before
            // the call.
            foreach (ListItem li in lstWhiteList.Items)
            {
                if (li.Value.Length != 0)
                {
                    whiteList += li.Value + ",";
                }
            }
            string blackList = "";
            foreach (ListItem li in lstBlackList.Items)
            {
                if (li.Value.Length != 0)
                {
                    blackList += li.Value + ",";
                }
            }
            // The bottom type, organizations, black IDs and white IDs go to the service in that
            // order, and the result is cached in Session so that Remove and paging can rebind
            // without querying again.
            IList<User> users = client.GetUserByPosition(strBottomTypeId, org.TrimEnd(','), blackList.TrimEnd(','), whiteList.TrimEnd(','));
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
            Control ctl = e.CommandSource as Control;
            GridView GridView1 = sender as GridView;
            // The row is found through the clicked control's naming container, and the user ID
            // comes from the grid's DataKeys at that row index.
            GridViewRow gr = (GridViewRow)ctl.NamingContainer;
            int index = gr.RowIndex;
            string reId = GridView1.DataKeys[index].Value.ToString();
            IList<User> users = (IList<User>)Session["users"];
            if (users.Count > 0)
            {
                User uu = users.Where(x => x.ID == reId).FirstOrDefault();
                string value = reId;
                // The black list item text is "CName(EName)", and an item is skipped as a
                // duplicate only when both its text and its ID match.
                string text = uu.UserCName + "(" + uu.UserEName + ")";
                bool existflg = false;
                for (int j = 0; j < lstBlackList.Items.Count; j++)
                {
                    if (value == lstBlackList.Items[j].Value && text == lstBlackList.Items[j].Text)
                    {
                        existflg = true;
                        break;
                    }
                }
                if (!existflg)
                {
                    lstBlackList.Items.Add(new ListItem(text, value));
                }

                // The cache is replaced with a filtered copy without the user, so the rebind drops
                // that row and the count shrinks by one.
                Session["users"] = users.Where(x => x.ID != reId).ToList();
                BindGridRemoved();
            }
        }
    }

    /// <summary>
    /// 绑定removed后的显示效果
    /// </summary>
    private void BindGridRemoved()
    {
        IList<User> users = (IList<User>)Session["users"];
        myAspNetPager.RecordCount = users.Count;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        gvUser.DataSource = users;
        gvUser.DataBind();
    }

    protected void myAspNetPager_PageChanged(object src, SMART.Web.WebControls.Pager.PageChangedEventArgs e)
    {
        // The pager is 1-based and the grid is 0-based, so new page 3 sets PageIndex 2 before the
        // grid rebinds from the Session cache.
        gvUser.PageIndex = e.NewPageIndex - 1;
        myAspNetPager.CurrentPageIndex = e.NewPageIndex;
        IList<User> users = (IList<User>)Session["users"];
        gvUser.DataSource = users;
        gvUser.DataBind();
    }

    protected void btnReturn_Click(object sender, EventArgs e)
    {
        // Leaves without saving; unsaved list or tree changes are dropped.
        Response.Redirect("CourseLFRM.aspx");
    }
}
