/*
 * A user control for picking users. It builds an organization tree, lists the users that match the
 * selected organization and the name filters in a paged grid, and lets checked users be moved into
 * a list box. Save and Return each join the list box entries into comma-separated ID and name
 * strings. They store those strings in UserID and UserName, then raise SaveUser or SelectUser so
 * the host page gets the choice. MutiChoose decides whether the list box may hold more than one
 * user.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using SMART_Authority.Model;
using Wuqi.Webdiyer;

/// <summary>
/// Both delegates carry the same data: the comma-joined IDs and the comma-joined display names from
/// the list box.
/// </summary>
public delegate void SelectUserHandler(object sender, string UserID, string UserName);
public delegate void SaveUserHandler(object sender, string UserID, string UserName);
public partial class UserControl_ChooseUser : System.Web.UI.UserControl
{
    /// <summary>
    /// One service client per control instance; the tree, search and paging calls all go through
    /// it.
    /// </summary>
    private readonly AuthorityServiceClient client = new AuthorityServiceClient();
    private string _userID = "";
    private string _userName = "";

    /// <summary>
    /// 完成或保存按钮
    /// </summary>
    public Button GetbtnSave
    {
        // Exposes the button so the host page can change its text or visibility.
        get { return btnSave; }
    }

    /// <summary>
    /// 取消按钮
    /// </summary>
    public Button GetbtnReturn
    {
        get { return btnReturn; }
    }

    /// <summary>
    /// 选中的用户ID
    /// </summary>
    public string UserID
    {
        get { return _userID; }
        set { _userID = value; }
    }

    /// <summary>
    /// 选中的用户名称
    /// </summary>
    public string UserName
    {
        get { return _userName; }
        set { _userName = value; }
    }

    /// <summary>
    /// When false, the list box accepts a single user, and later adds show an error instead.
    /// </summary>
    public bool MutiChoose { get; set; }

    /// <summary>
    /// 选中触发委托
    /// </summary>
    public event SelectUserHandler SelectUser;

    /// <summary>
    /// 保存触发委托
    /// </summary>
    public event SaveUserHandler SaveUser;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The tree is built only on the first request, since the TreeView restores its nodes from
        // view state on postbacks; binding again would duplicate every node.
        if (!IsPostBack)
        {
            BindRoot();
            TreeView1.ExpandAll();
        }
    }

    /// <summary>
    /// 绑定树形根节点，声明父节点为0的数据为根节点
    /// </summary>
    private void BindRoot()
    {
        // Organization types whose predecessor ID is "0" count as root types, and every
        // organization of those types becomes a top-level node.
        IList<OrganizationType> childTypeList = client.GetOrganizationTypeListByPreTypeId("0");
        for (int i = 0; i < childTypeList.Count; i++)
        {
            IList<Organization> childList = client.GetOrganizationListByTypeId(childTypeList[i].ID);
            for (int j = 0; j < childList.Count; j++)
            {
                TreeNode node = new TreeNode();
                node.Text = childList[j].CName;
                node.Value = childList[j].ID;
                TreeView1.Nodes.Add(node);
                BindSubNode(node, childList[j].ID);
            }
        }
    }

    /// <summary>
    /// 绑定树型子节点
    /// </summary>
    /// <param name="node"></param>
    /// <param name="strPreID"></param>
    private void BindSubNode(TreeNode node, string strPreID)
    {
        // Recursion goes depth-first and stops at organizations with no children; each node costs
        // one service call.
        IList<Organization> subNodeList = client.GetOrganizationListByPreId(strPreID);
        for (int i = 0; i < subNodeList.Count; i++)
        {
            TreeNode childNode = new TreeNode();
            childNode.Text = subNodeList[i].CName;
            childNode.Value = subNodeList[i].ID;
            node.ChildNodes.Add(childNode);
            BindSubNode(childNode, subNodeList[i].ID);
        }
    }

    /// <summary>
    /// 分页控件
    /// </summary>
    /// <param name="src"></param>
    /// <param name="e"></param>
    protected void AspNetPager1_PageChanging(Object src, PageChangingEventArgs e)
    {
        // The pager numbers pages from 1 and the GridView from 0, so choosing page 3 sets
        // PageIndex to 2; the users are fetched again for every page change.
        gvUser.PageIndex = e.NewPageIndex - 1;
        myAspNetPager.CurrentPageIndex = e.NewPageIndex;
        gvUser.DataSource = GetUsers();
        gvUser.DataBind();
    }

    protected void btnAdd_Click(Object sender, EventArgs e)
    {
        AddSelectUserToListbox();
    }

    protected void btnRemove_Click(Object sender, EventArgs e)
    {
        string sID = "";
        string sDispName = "";
        foreach (ListItem li in lsSelectUser.Items)
        {
            if (li.Selected == true)
            {
                sID += li.Value + ",";
                sDispName += li.Text + ",";
            }
        }
        // If nothing is selected, the split gives one empty ID and name, and removing that pair
        // matches nothing.
        sID = sID.TrimEnd(',');
        string[] arrID = sID.Split(',');
        sDispName = sDispName.TrimEnd(',');
        string[] arrName = sDispName.Split(',');

        for (int i = 0; i < arrID.Length; i++)
        {
            // A new ListItem is built only for matching, and Remove finds the existing entry with
            // the same text and value.
            lsSelectUser.Items.Remove(new ListItem(arrName[i], arrID[i]));
        }
    }

    //添加sUser到ListBox
    private void AddSelectUser(string sUserName, string sUserID)
    {
        // A null name throws, while an empty ID is ignored quietly further down.
        if (sUserName == null)
            throw (new ArgumentNullException("sUserName"));
        if (!MutiChoose && lsSelectUser.Items.Count > 0)
        {
            lblErr.Text = "您只能选择一项！";
            return;
        }
        string addValue, addText;
        addValue = sUserID;
        addText = sUserName;
        if (addValue.Length == 0)
        {
            return;
        }

        // An entry counts as a duplicate only when both ID and display name match an existing
        // entry.
        bool bExist = false;
        for (int i = 0; i < lsSelectUser.Items.Count; i++)
        {
            if (addValue == lsSelectUser.Items[i].Value && addText == lsSelectUser.Items[i].Text)
            {
                bExist = true;
                break;
            }
        }
        if (!bExist)
        {
            lsSelectUser.Items.Add(new ListItem(addText, addValue));
        }
    }

    //选择后添加列表
    private void AddSelectUserToListbox()
    {
        if (gvUser.Rows.Count > 0)
        {
            // This checks only before the loop; in single-choice mode AddSelectUser checks again
            // per row, so only the first checked row is added.
            if (!MutiChoose && lsSelectUser.Items.Count > 0)
            {
                lblErr.Text = "您只能选择一项！";
                return;
            }
            foreach (GridViewRow row in gvUser.Rows)
            {
                CheckBox cb = (CheckBox)row.FindControl("chkSel");
                if (cb.Checked)
                {

                    // The check box is read before the row type is checked, so this relies on
                    // every row in Rows having a chkSel control.
                    if (row.RowType == DataControlRowType.DataRow)
                    {
                        string name, value;
                        // The display name is column 1 with column 2 in brackets when column 2 is
                        // not empty, e.g. "Zhang" and "zs" give "Zhang(zs)".
                        if (row.Cells[2].Text.Trim().Length > 0)
                            name = row.Cells[1].Text.Trim() + "(" + row.Cells[2].Text.Trim() + ")";
                        else
                            name = row.Cells[1].Text.Trim();

                        // The user ID comes from the grid's data keys, not from a visible cell.
                        value = gvUser.DataKeys[row.RowIndex].Value.ToString();

                        AddSelectUser(name, value);
                    }
                }
            }
        }
    }

    //获取用户数据
    public IList<User> GetUsers()
    {
        string sOrganizationID = "";
        // With no node selected, an empty organization ID goes to the service together with the
        // name filters.
        if (TreeView1.SelectedNode != null)
        {
            sOrganizationID = TreeView1.SelectedNode.Value;
        }
        string sName = Common.ProcessSqlStr(txtUserName.Text.Trim());
        string sLoginName = Common.ProcessSqlStr(txtLoginName.Text.Trim());

        return client.GetUserByCon(sOrganizationID, sName, sLoginName);
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // int.Parse throws if txtNum is not a whole number; the grid and the pager must share the
        // same page size for the pager's page numbers to match the grid's pages.
        gvUser.PageSize = int.Parse(txtNum.Text);
        myAspNetPager.PageSize = int.Parse(txtNum.Text);
        IList<User> Users = GetUsers();

        gvUser.DataSource = Users;
        gvUser.DataBind();

        // RecordCount is the full result size, which the pager uses to work out how many pages
        // there are.
        myAspNetPager.RecordCount = Users.Count;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        // The pager is hidden on an empty result and shown again when a later search finds users.
        if (myAspNetPager.RecordCount == 0)
        {
            myAspNetPager.Visible = false;
        }
        else
        {
            myAspNetPager.Visible = true;
        }
        if (Users.Count > 0)
        {
            // The grid container is only ever shown here, never hidden, so an empty search leaves
            // an earlier grid visible.
            DivGrid.Visible = true;
        }
    }

    /// <summary>
    /// Items ("A","1") and ("B","2") give UserID "1,2" and UserName "A,B".
    /// </summary>
    private void ReturnValue()
    {
        string strValue = "";
        string strText = "";
        foreach (ListItem li in lsSelectUser.Items)
        {
            strText += li.Text + ",";
            strValue += li.Value + ",";
        }
        strValue = strValue.TrimEnd(',');
        strText = strText.TrimEnd(',');
        // The fields are set before the event is raised, so handlers can read UserID and UserName
        // as well as the arguments.
        _userID = strValue;
        _userName = strText;
        if (SelectUser != null)
        {
            this.SelectUser(this, strValue, strText);
        }
    }
    /// <summary>
    /// Same joining as ReturnValue, but it raises SaveUser instead of SelectUser.
    /// </summary>
    private void SaveValue()
    {
        string strValue = "";
        string strText = "";
        foreach (ListItem li in lsSelectUser.Items)
        {
            strText += li.Text + ",";
            strValue += li.Value + ",";
        }
        strValue = strValue.TrimEnd(',');
        strText = strText.TrimEnd(',');
        _userID = strValue;
        _userName = strText;
        if (SaveUser != null)
        {
            SaveUser(this, strValue, strText);
        }
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        SaveValue();
    }

    protected void btnReturn_Click(object sender, EventArgs e)
    {
        ReturnValue();
    }

    protected void TreeView1_SelectedNodeChanged(object sender, EventArgs e)
    {
        // This does the same rebinding as the search button but keeps the current page size
        // instead of reading txtNum.
        IList<User> Users = GetUsers();
        gvUser.DataSource = Users;
        gvUser.DataBind();

        myAspNetPager.RecordCount = Users.Count;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        if (myAspNetPager.RecordCount == 0)
        {
            myAspNetPager.Visible = false;
        }
        else
        {
            myAspNetPager.Visible = true;
        }

        if (Users.Count > 0)
        {
            DivGrid.Visible = true;
        }
    }
}
