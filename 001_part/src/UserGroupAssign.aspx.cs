/*
 * Lets a user holding the LMSUserGroupRightSEE right define which users belong to a user group,
 * which comes from the GroupId query string. A group is described by three kinds of saved
 * condition: checked organizations in a tree, an explicit white list and an explicit black list.
 * Page_Load loads the saved conditions and, on first load, builds the tree and both list boxes
 * from them. The user-chooser controls add entries to the lists. btnShow previews the matching
 * users in a paged grid that is cached in Session. btnSave encodes every condition as a
 * "type;value" string and sends the whole set to the service in one call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
public partial class Authority_UserGroupAssign : LMS.PageBase
{
    /// <summary>
    /// Service proxy used for every read and write on this page; a new instance is created for each
    /// request.
    /// </summary>
    AuthorityServiceClient client = new AuthorityServiceClient();
    /// <summary>
    /// ID of the bottom organization type, set in Page_Load; saved organization conditions are
    /// stored under this type ID.
    /// </summary>
    string strBottomTypeId = "";
    /// <summary>
    /// Saved organization conditions of the current group, loaded on every request before the tree
    /// is bound so BindTreeNode can restore check marks.
    /// </summary>
    private IList<SMART_Authority.Model.UserGroupQueryCondition> _ucs;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!base.CheckRight("LMSUserGroupRightSEE"))
        {
            Response.Redirect("~/Err_NoRight.aspx");
        }
        //选择白名单用户
        ChooseUserWhite.MutiChoose = true;
        // Chooser events are wired on every request, postbacks included, because handlers attached
        // in code are not kept between requests.
        ChooseUserWhite.CancelValueEvent += new CancelChooseHandler(ChooseWhite_SelectClick);
        ChooseUserWhite.ConfirmValueEvent += new ConfirmChooseHandler(SaveWhiteSelected_SelectClick);
        //选择黑名单用户
        ChooseUserBlack.MutiChoose = true;
        ChooseUserBlack.CancelValueEvent += new CancelChooseHandler(ChooseBlack_SelectClick);
        ChooseUserBlack.ConfirmValueEvent += new ConfirmChooseHandler(SaveBlackSelected_SelectClick);

        // Without a bottom organization type the page cannot read or save organization conditions,
        // so it shows an alert and stops before binding anything.
        SMART_Authority.Model.OrganizationType model = client.GetBottomNode();
        if (model == null)
        {
            ScriptManager.RegisterStartupScript(UpdatePanel2, this.GetType(), "click", "art.dialog( {content:'底层机构没有设置!请在机构管理中设置！',lock:true,icon:'alert',width:'200px'},function(){ return true; });", true);
            return;
        }
        else
        {
            strBottomTypeId = model.ID;
        }
        // The bottom type ID doubles as the condition type for organizations, matching what
        // btnSave_Click writes as "bottomId;orgId".
        _ucs = client.GetQueryConditionListByCon(Request.QueryString["GroupId"].ToString(), strBottomTypeId);

        // The tree and the list boxes keep their state across postbacks, so they are built only on
        // the first load; rebinding would duplicate nodes and items.
        if (!Page.IsPostBack)
        {

            lblUserGroupName.Text = client.GetUserGroup(Request.QueryString["GroupId"].ToString()).CName;
            ViewState["positionname"] = "";
            ViewState["whitename"] = "";
            ViewState["blackname"] = "";
            //绑定树形控件
            BindRoot();

            //绑定右边的数据
            BindData();

            // The pager stays hidden until BindShowGrid returns at least one user.
            myAspNetPager.Visible = false;
        }
    }
    #region//树形列表操作
    /// <summary>
    /// Root nodes are the organizations whose types have "0" as their parent type. Each root gets
    /// its type's icon and a restored check mark, and its subtree is then built depth-first by
    /// BindSubNode.
    /// </summary>
    private void BindRoot()
    {
        IList<SMART_Authority.Model.OrganizationType> ortypes = client.GetOrganizationTypeListByPreTypeId("0");
        for (int i = 0; i < ortypes.Count; i++)
        {
            IList<SMART_Authority.Model.Organization> organs = client.GetOrganizationListByTypeId(ortypes[i].ID);

            for (int j = 0; j < organs.Count; j++)
            {
                TreeNode node = new TreeNode();
                node.Text = organs[j].CName;
                node.Value = organs[j].ID;
                node.ImageUrl = ortypes[i].Picture;
                TreeView1.Nodes.Add(node);
                BindTreeNode(node);
                BindSubNode(node, organs[j].ID);
            }
            organs = null;
        }
        ortypes = null;
    }
    /// <summary>
    /// Adds the child organizations of strPreID under node, then recurses into each child, so the
    /// whole subtree is loaded with one service call per organization. Each child's icon comes from
    /// a separate type lookup, because children can be of different types.
    /// </summary>
    private void BindSubNode(TreeNode node, string strPreID)
    {
        IList<SMART_Authority.Model.Organization> organs = client.GetOrganizationListByPreId(strPreID);

        SMART_Authority.Model.OrganizationType ortype = new SMART_Authority.Model.OrganizationType();

        for (int i = 0; i < organs.Count; i++)
        {
            TreeNode node1 = new TreeNode();
            node1.Text = organs[i].CName;
            node1.Value = organs[i].ID;
            ortype = client.GetOrgType(organs[i].TypeID);
            node1.ImageUrl = ortype.Picture;
            node.ChildNodes.Add(node1);
            BindTreeNode(node1);
            BindSubNode(node1, organs[i].ID);
        }
        organs = null;
    }
    /// <summary>
    /// Checks the node when any saved organization condition has the node's ID as its value.
    /// Duplicate conditions simply set the same check again.
    /// </summary>
    private void BindTreeNode(TreeNode tn)
    {

        IList<SMART_Authority.Model.UserGroupQueryCondition> ucs = _ucs;
        if (ucs.Count > 0)
        {
            for (int i = 0; i < ucs.Count; i++)
            {
                if (tn.Value == ucs[i].ConditionValue)
                {
                    tn.Checked = true;
                }
            }
        }
    }
    #endregion.

    #region//左右相关方法实现
    /// <summary>
    /// Condition type "1" fills the white list and "0" fills the black list, the same codes
    /// btnSave_Click writes. The item text is the user name and the value is the user ID.
    /// </summary>
    private void BindData()
    {
        //白名单
        IList<SMART_Authority.Model.UserGroupQueryCondition> ucs = client.GetQueryConditionListByCon(Request.QueryString["GroupId"].ToString(), "1");
        if (ucs.Count > 0)
        {
            for (int i = 0; i < ucs.Count; i++)
            {
                lstWhiteList.Items.Add(new ListItem(ucs[i].UserName, ucs[i].ConditionValue));
            }
        }
        //黑名单
        ucs = client.GetQueryConditionListByCon(Request.QueryString["GroupId"].ToString(), "0");
        if (ucs.Count > 0)
        {
            for (int i = 0; i < ucs.Count; i++)
            {
                lstBlackList.Items.Add(new ListItem(ucs[i].UserName, ucs[i].ConditionValue));
            }
        }
    }
    //递归得到子节点
    private void GetAllNodes(TreeNodeCollection tnc, ref TreeNodeCollection treenodes)
    {
        foreach (TreeNode tn in tnc)
        {
            treenodes.Add(tn);
            if (tn.ChildNodes.Count != 0)
            {
                GetAllNodes(tn.ChildNodes, ref treenodes);
            }
        }
    }
    #endregion
    #region//白名单操作
    /// <summary>
    /// Opens the overlay (the right and LayerAll elements) with the white-list chooser showing and
    /// hides the main panel. The chooser's confirm or cancel handler reverses this.
    /// </summary>
    protected void btnWhiteAdd_Click(object sender, EventArgs e)
    {
        right.Style.Add("display", "block");
        LayerAll.Style.Add("display", "block");
        ChooseUserWhite.Visible = true;
        ChooseUserBlack.Visible = false;
        divMain.Visible = false;

    }
    protected void btnWhiteRemove_Click(object sender, EventArgs e)
    {
        CleareListBox(lstWhiteList);
    }
    #endregion
    #region//黑名单操作
    /// <summary>
    /// Same as btnWhiteAdd_Click, but shows the black-list chooser.
    /// </summary>
    protected void btnBlackAdd_Click(object sender, EventArgs e)
    {
        right.Style.Add("display", "block");
        LayerAll.Style.Add("display", "block");
        ChooseUserWhite.Visible = false;
        ChooseUserBlack.Visible = true;
        divMain.Visible = false;
    }
    protected void btnBlackRemove_Click(object sender, EventArgs e)
    {
        CleareListBox(lstBlackList);
    }
    #endregion
    #region//清空数据
    //清除选中
    private void CleareListBox(ListBox lsbox)
    {
        string Names = "";
        string Texts = "";
        foreach (ListItem li in lsbox.Items)
        {
            if (li.Selected)
            {
                Names = Names + li.Value + ",";
                Texts = Texts + li.Text + ",";
            }

        }
        Names = Names.TrimEnd(',');
        string[] strNames = Names.Split(',');

        Texts = Texts.TrimEnd(',');
        string[] strTexts = Texts.Split(',');

        for (int i = 0; i < strNames.Length; i++)
        {
            lsbox.Items.Remove(new ListItem(strTexts[i].ToString(), strNames[i].ToString()));
        }

    }
    #endregion
    #region 展现查询视图
    /// <summary>
    /// 展现右边显示的用户
    /// </summary>
    private void BindShowGrid()
    {
        // The preview runs only when a bottom organization type exists; otherwise the grid and
        // pager are left unchanged.
        SMART_Authority.Model.OrganizationType orgtype = client.GetBottomNode();
        if (orgtype != null)
        {
            string strBottomTypeId = orgtype.ID;
            //判断树形控件选中的是不是叶子节点,如果不是叶子节点,则不判断.
            string strOrgId = "";
            // Only checked leaf nodes count. A checked parent contributes nothing by itself, so an
            // org list such as "12,15" holds leaf IDs alone.
            for (int i = 0; i < TreeView1.CheckedNodes.Count; i++)
            {
                if (TreeView1.CheckedNodes[i].ChildNodes.Count == 0)
                {
                    strOrgId = strOrgId + TreeView1.CheckedNodes[i].Value + ",";
                }
            }
            strOrgId = strOrgId.TrimEnd(',');
            //白名单
            string whitestr = "";
            foreach (ListItem li in lstWhiteList.Items)
            {
                if (li.Value.ToString().Length > 0)
                {
                    // Each value is wrapped in single quotes with embedded quotes doubled,
                    // producing a list like 'u1','O''Brien' for the service to use.
                    whitestr = whitestr + "'" + li.Value.ToString().Replace("'", "''") + "',";
                }
            }
            whitestr = whitestr.TrimEnd(',');
            //黑名单
            string blackstr = "";
            foreach (ListItem li in lstBlackList.Items)
            {
                if (li.Value.ToString().Length > 0)
                {
                    blackstr = blackstr + "'" + li.Value.ToString().Replace("'", "''") + "',";
                }
            }
            blackstr = blackstr.TrimEnd(',');

            // The service receives the bottom type, the leaf organization IDs and the black and
            // white lists; blacklisted users are expected to be left out of the returned array.
            SMART_Authority.Model.User[] uts = client.GetUserByPosition(strBottomTypeId, strOrgId, blackstr, whitestr);

            // The result is cached in Session so AspNetPager1_PageChanging can rebind other pages
            // without querying the service again.
            Session["Data"] = uts;
            myAspNetPager.RecordCount = uts.Length;
            myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
            if (uts.Length > 0)
            {
                myAspNetPager.Visible = true;
            }
            else
            {
                myAspNetPager.Visible = false;
            }
            gvUser.DataSource = uts;
            gvUser.DataBind();
        }

    }
    protected void btnShow_Click(object sender, EventArgs e)
    {
        BindShowGrid();
    }
    #endregion



    #region//保存组对应条件
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // The bottom type is looked up again at save time because organization conditions are
        // written with its ID as their type.
        SMART_Authority.Model.OrganizationType orgtype = client.GetBottomNode();
        if (orgtype == null)
        {
            ScriptManager.RegisterStartupScript(UpdatePanel2, this.GetType(), "click", "alert('底层机构没有设置！请先设置！');", true);
            return;
        }
        else
        {

            System.Threading.Thread.Sleep(3000);

            string[] sPositionValue = GetPosition();  //result : < 获取机构节点选中的值
            string[] sWhiteListValue = GetWhiteLists(); // < 白名单选中的值
            string[] sBlackListValue = GetBlackLists();  //< 黑名单选中的值

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // When no leaf organization is checked, a single "bottomId;-1|-1" entry is written in
            // its place. If only non-leaf nodes are checked, the array is non-empty but holds only
            // nulls, and no organization entry is written at all.
            if (sPositionValue.Length == 0) //has not selecte positionValue
            {
                sb.Append(orgtype.ID + ";" + "-1|-1" + ",");
            }
            for (int i = 0; i < sPositionValue.Length; i++)
            {
                if (sPositionValue[i] != null)
                {
                    // Example: bottom type B, leaf org 7, white user u1 and black user u2 build
                    // "B;7,1;u1,0;u2,". After the trim and split, this becomes
                    // ["B;7","1;u1","0;u2"].
                    sb.Append(orgtype.ID + ";" + sPositionValue[i].ToString() + ",");
                }

            }
            for (int i = 0; i < sWhiteListValue.Length; i++)
            {
                if (sWhiteListValue[i] != null)
                {
                    sb.Append("1" + ";" + sWhiteListValue[i].ToString() + ",");
                }

            }
            for (int i = 0; i < sBlackListValue.Length; i++)
            {
                if (sBlackListValue[i] != null)
                {
                    sb.Append("0" + ";" + sBlackListValue[i].ToString() + ",");
                }

            }

            string sResult = sb.ToString();
            sResult = sResult.TrimEnd(',');
            string[] result = sResult.Split(',');

            try
            {
                // The full set of conditions for the group is passed in one call; a thrown
                // exception shows the failure dialog.
                client.MutiAddQueryCondition(result, Request.QueryString["GroupId"].ToString());
                ScriptManager.RegisterStartupScript(UpdatePanel2, this.GetType(), "click", "art.dialog( {content:'保存成功!',lock:true,icon:'succeed',width:'200px'},function(){ return true; })", true);
            }
            catch
            {
                ScriptManager.RegisterStartupScript(UpdatePanel2, this.GetType(), "click", "art.dialog( {content:'保存失败!',lock:true,icon:'succeed',width:'200px'},function(){ return true; });", true);
            }
        }
    }

    /// <summary>
    /// 获取树型控件选中的值
    /// </summary>
    private string[] GetPosition()
    {
        ViewState["positionname"] = "";
        // The array has one slot per checked node. Slots of non-leaf nodes stay null, which is why
        // btnSave_Click skips null entries. Leaf names are also collected into
        // ViewState["positionname"].
        string[] positions = new string[TreeView1.CheckedNodes.Count];
        if (positions.Length > 0)
        {
            for (int i = 0; i < positions.Length; i++)
            {
                //只有叶子节点才算作有效的值,保存进数据库
                if (TreeView1.CheckedNodes[i].ChildNodes.Count == 0)
                {
                    positions[i] = TreeView1.CheckedNodes[i].Value;
                    ViewState["positionname"] = ViewState["positionname"] + TreeView1.CheckedNodes[i].Text + ",";
                }
            }
        }
        return positions;
    }
    /// <summary>
    /// 得到黑名单中的用户
    /// </summary>
    /// <returns></returns>
    public string[] GetBlackLists()
    {
        ViewState["blackname"] = "";
        // Takes every item in the black list, whether selected or not, and collects the display
        // names in ViewState["blackname"].
        string[] blacklists = new string[lstBlackList.Items.Count];
        if (blacklists.Length > 0)
        {
            for (int i = 0; i < blacklists.Length; i++)
            {
                blacklists[i] = lstBlackList.Items[i].Value;
                ViewState["blackname"] = ViewState["blackname"] + lstBlackList.Items[i].Text + ",";

            }
        }
        return blacklists;
    }
    /// <summary>
    /// 得到白名单中的用户
    /// </summary>
    /// <returns></returns>
    public string[] GetWhiteLists()
    {
        ViewState["whitename"] = "";
        // Takes every item in the white list, whether selected or not, and collects the display
        // names in ViewState["whitename"].
        string[] whilelists = new string[lstWhiteList.Items.Count];
        if (whilelists.Length > 0)
        {
            for (int i = 0; i < whilelists.Length; i++)
            {
                whilelists[i] = lstWhiteList.Items[i].Value;
                ViewState["whitename"] = ViewState["whitename"] + lstWhiteList.Items[i].Text + ",";

            }
        }
        return whilelists;
    }
    #endregion




    /// <summary>
    /// The "Remove" command excludes a grid user by adding them to the black list, then reruns the
    /// preview so the user drops out of the results.
    /// </summary>
    protected void gvUser_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "Remove")
        {

            //得到传递过来的参数 

            Control ctl = e.CommandSource as Control;

            GridView grdv = sender as GridView;

            //得到该按钮所在的行     

            GridViewRow gvr = ctl.NamingContainer as GridViewRow;

            int rowIndex = gvr.RowIndex;

            // The user ID comes from the grid's DataKeys for the clicked row, and the display name
            // comes from the button's CommandArgument.
            string id = grdv.DataKeys[rowIndex].Value.ToString();

            string Values = id;

            string Texts = e.CommandArgument.ToString();

            bool bl = false;

            // Duplicates are detected by matching both value and text, so the same user is not
            // added to the black list twice.
            for (int i = 0; i < lstBlackList.Items.Count; i++)
            {
                if (Values == lstBlackList.Items[i].Value && Texts == lstBlackList.Items[i].Text)
                {
                    bl = true;
                    break;
                }
            }
            if (!bl)
            {
                lstBlackList.Items.Add(new ListItem(Texts, Values));
            }
            BindShowGrid();
        }

    }
    //GridView分页控件事件
    protected void AspNetPager1_PageChanging(Object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        // The pager counts pages from 1 and the GridView counts from 0, so NewPageIndex 3 becomes
        // PageIndex 2.
        gvUser.PageIndex = e.NewPageIndex - 1;
        myAspNetPager.CurrentPageIndex = e.NewPageIndex;
        SMART_Authority.Model.User[] uts = (SMART_Authority.Model.User[])Session["Data"];
        gvUser.DataSource = uts;
        gvUser.DataBind();
    }

    //树形操作
    protected void TreeView1_SelectedNodeChanged(object sender, EventArgs e)
    {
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
    /// Depth-first recursion that sets every node under tns, at any depth, to IsChecked.
    /// </summary>
    private void CheckSubNode(TreeNodeCollection tns, bool IsChecked)
    {
        for (int i = 0; i < tns.Count; i++)
        {
            tns[i].Checked = IsChecked;
            CheckSubNode(tns[i].ChildNodes, IsChecked);
        }
    }

    /// <summary>
    /// Sets tn and every ancestor up to the root to IsChecked.
    /// </summary>
    private void CheckParentNode(TreeNode tn, bool IsChecked)
    {
        tn.Checked = IsChecked;
        if (tn.Parent != null)
        {
            CheckParentNode(tn.Parent, IsChecked);
        }
    }
    /// <summary>
	/// 递归获取节点的所有子节点
	/// </summary>
	/// <param name="node">某节点</param>
	private void tracerNode(TreeNode node, ref TreeNodeCollection tnc)
    {
        tnc.Add(node);
        if (node.ChildNodes.Count != 0)
        {
            for (Int32 i = 0; i < node.ChildNodes.Count; ++i)
            {
                tracerNode(node.ChildNodes[i], ref tnc);
            }
        }
        return;
    }
    /// <summary>
    /// After any check change, every checked node checks all of its ancestors, so a checked leaf
    /// always shows a checked path to its root. Unchecking a node does not uncheck its parents.
    /// </summary>
    protected void TreeView1_TreeNodeCheckChanged(object sender, TreeNodeEventArgs e)
    {
        TreeNodeCollection tnc = TreeView1.CheckedNodes;

        for (int i = 0; i < tnc.Count; i++)
        {
            if (tnc[i].Checked == true)
            {

                if (tnc[i].Parent != null)
                {
                    CheckParentNode(tnc[i].Parent, true);
                }
            }

        }
    }

    private void CheckTree(TreeNode tn)
    {
        int count = 0;
        for (int i = 0; i < tn.ChildNodes.Count; i++)
        {
            if (tn.ChildNodes[i].Checked == true)
            {
                count++;
                break;
            }
        }
        if (count == 0)
        {
            tn.Checked = false;
        }
        if (tn.Parent != null)
        {
            CheckTree(tn.Parent);
        }
    }
    #region 相关代理事件
    //保存选中的信息
    private void SaveWhiteSelected_SelectClick(object sender, string userID, string userName)
    {
        divMain.Visible = true;
        right.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");
        string[] Values = userID.Split(',');
        string[] Texts = userName.Split(',');

        for (int i = 0; i < Values.Length; i++)
        {
            string val = Values[i].ToString();
            string txt = Texts[i].ToString();
            if (val.Length > 0)
            {
                bool bl = false;
                for (int j = 0; j < lstWhiteList.Items.Count; j++)
                {
                    if (val == lstWhiteList.Items[j].Value && txt == lstWhiteList.Items[j].Text)
                    {
                        bl = true;
                        break;
                    }
                }

                if (!bl)
                {
                    lstWhiteList.Items.Add(new ListItem(txt, val));
                }
            }
        }
    }
    //选择白名单用户时取消选择
    private void ChooseWhite_SelectClick(object sender, EventArgs e)
    {
        right.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");
        divMain.Visible = true;
    }


    //保存选中的信息
    private void SaveBlackSelected_SelectClick(object sender, string userID, string userName)
    {
        divMain.Visible = true;
        right.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");
        string[] Values = userID.Split(',');
        string[] Texts = userName.Split(',');

        for (int i = 0; i < Values.Length; i++)
        {
            string val = Values[i].ToString();
            string txt = Texts[i].ToString();
            if (val.Length > 0)
            {
                bool bl = false;
                for (int j = 0; j < lstBlackList.Items.Count; j++)
                {
                    if (val == lstBlackList.Items[j].Value && txt == lstBlackList.Items[j].Text)
                    {
                        bl = true;
                        break;
                    }
                }

                if (!bl)
                {
                    lstBlackList.Items.Add(new ListItem(txt, val));
                }
            }
        }
    }
    //选择黑名单用户时取消选择
    private void ChooseBlack_SelectClick(object sender, EventArgs e)
    {
        right.Style.Add("display", "none");
        LayerAll.Style.Add("display", "none");
        divMain.Visible = true;
    }
    #endregion
}
