/*
 * A two-pane user picker: on first load it builds an organization tree from the authority
 * service's organization list, cached for five minutes, and binds it as XML. Picking a tree node
 * fills the left list with that node's users. The move buttons shift items between the left and
 * right lists, skipping values already on the other side. Confirm joins the right list into
 * comma-separated IDs and names, stores them in UserID/UserName and raises ConfirmValueEvent.
 * Cancel only raises CancelValueEvent.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Text;
using System.Collections;
using SMART_Authority.Model;

public delegate void CancelChooseHandler(object sender, EventArgs e);
/// <summary>
/// Subscribers get the selected IDs and names as two comma-joined strings in matching order, not as
/// lists.
/// </summary>
public delegate void ConfirmChooseHandler(object sender, string userID, string userName);
public delegate void FinishPlanExamSetHandler(object sender, string strExamSetId);
public delegate void FinishPlanHomeWorkSetHandler(object sender, string strExamSetId);
public partial class UserControl_ChooseUserAdvance : System.Web.UI.UserControl
{
    /// <summary>
    /// One service client per control instance; both the organization lookup and the per-node user
    /// lookup go through it.
    /// </summary>
    private AuthorityServiceClient client = new AuthorityServiceClient();
    private CancelChooseHandler cancelChooseHandler;
    private ConfirmChooseHandler confirmChooseHandler;

    //自定义事件包括选择完确定和取消
    public event CancelChooseHandler CancelValueEvent
    {
        add { cancelChooseHandler += value; }
        remove { cancelChooseHandler -= value; }
    }
    public event ConfirmChooseHandler ConfirmValueEvent
    {
        add { confirmChooseHandler += value; }
        remove { confirmChooseHandler -= value; }
    }
    //点击确定按钮
    public Button GetbtnSave
    {
        get
        { return this.btnSave; }
    }
    //点击取消按钮
    public Button GetbtnReturn
    {
        get
        { return this.btnReturn; }
    }
    private string _userID = "";
    private string _userName = "";
    /// <summary>
    /// When false, ConfirmValue refuses a right list holding more than one item and shows an error
    /// instead of raising the confirm event.
    /// </summary>
    private bool _mutiChoose = false;
    /// <summary>
    /// 用户ID
    /// </summary>
    public string UserID
    {
        get { return _userID; }
        set { _userID = value; }
    }
    /// <summary>
    /// 用户名
    /// </summary>
    public string UserName
    {
        get { return _userName; }
        set { _userName = value; }
    }
    public bool MutiChoose
    {
        get { return _mutiChoose; }
        set { _mutiChoose = value; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // The tree data is bound only on the first request; postbacks keep the tree from view
        // state so the selected node survives.
        if (!IsPostBack)
        {
            XmlDataSource1.Data = GetCapitalClassXml();

            
        }
    }
    public string GetCapitalClassXml()
    {
        IList<Organization> tb;
        // The list sits in the application-wide cache with a 300-second absolute expiry and no
        // sliding expiry, so every user shares one copy until it lapses.
        if (Cache["C_GetOrganizationList"] == null)
        {
            tb =  client.GetOrganizationList(
  
                ) ;
            Cache.Insert("C_GetOrganizationList", tb, null,
        DateTime.Now.AddSeconds(300), TimeSpan.Zero);
        }
        else
            tb = (System.Collections.Generic.IList<SMART_Authority.Model.Organization>)Cache["C_GetOrganizationList"];
        // The result is a single Root element with OID "0" and placeholder attributes; every
        // organization becomes a nested Item carrying OID, OName and OType.
        XmlDocument doc = new XmlDocument();
        XmlElement root = doc.CreateElement("Root");
        root.SetAttribute("OID", "0");
        root.SetAttribute("OName", "--------------");
        root.SetAttribute("OType", "0");

        doc.AppendChild(root);
        if (tb.Count > 0)
        {
            foreach (var item in tb)
            {
                string OID = item.ID;
                string OName = item.CName;
                string PreOID = item.PreID;

                XmlElement parent = null;
                // The parent is found by searching elements already in the document, so it
                // resolves only if the parent organization came earlier in the list. For example,
                // with PreID "5" and OID "5" not yet added, the item lands under Root. A PreID of
                // "0" matches Root itself.
                foreach (XmlElement candidate in doc.SelectNodes("//*"))
                {
                    if (candidate.GetAttribute("OID") == (PreOID ?? ""))
                    {
                        parent = candidate;
                        break;
                    }
                }
                //添加到主机构下
                    if (parent == null)
                    {
                        parent = root;
                    }
                XmlElement element = doc.CreateElement("Item");
                element.SetAttribute("OID", OID);
                element.SetAttribute("OName", OName);
                element.SetAttribute("OType", item.TypeID);
                parent.AppendChild(element);
            }
        }
        return doc.OuterXml;
    }
    protected void tree_SelectedNodeChanged(object sender, EventArgs e)
    {
        // The selected node's ToolTip and Value, as set by the tree's binding, are passed to the
        // service; the returned rows must expose usercname and id.
        lstLeftList.DataSource = client.GetUserInPosition(tree.SelectedNode.ToolTip, tree.SelectedNode.Value); ;
        lstLeftList.DataTextField = "usercname";
        lstLeftList.DataValueField = "id";
        lstLeftList.DataBind();
    }
    /// <summary>
    /// 选择单个 - 向右
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnToRight_Click(object sender, EventArgs e)
    {
        // After RemoveAt the next item slides into index i, so i is stepped back to avoid skipping
        // it. Selected items whose value is already on the right stay in the left list.
        for (int i = 0; i < lstLeftList.Items.Count; i++)
        {
            if (lstLeftList.Items[i].Selected && !CheckItem(lstLeftList.Items[i], lstRightList))
            {
                lstRightList.Items.Add(lstLeftList.Items[i]);
                lstLeftList.Items.RemoveAt(i);
                i--;
            }
        }
    }

    protected void btnToLeft_Click(object sender, EventArgs e)
    {
        // Selected items go back left unless the left list already has that value, in which case
        // they are only dropped from the right.
        for (int i = 0; i < lstRightList.Items.Count; i++)
        {
            if (lstRightList.Items[i].Selected)
            {
                //判断是否在左边已存在？存在则只是删除右边
                if (!CheckItem(lstRightList.Items[i], lstLeftList))
                {
                    lstLeftList.Items.Add(lstRightList.Items[i]);
                    lstRightList.Items.RemoveAt(i);
                    i--;
                }
                else
                {
                    lstRightList.Items.RemoveAt(i);
                    i--;
                }
            }
        }
    }
    //判断MetaName在list里是否存在？
    private bool CheckItem(ListItem i, ListControl lst)
    {
        // Items are matched by Value only; the display text is ignored.
        foreach (ListItem l in lst.Items)
        {
            if (l.Value == i.Value)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 确定
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        ConfirmValue();
    }
    /// <summary>
    /// 取消
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        CancelValue();
    }
    //取消事件
    private void CancelValue()
    {
        //调用上级页面的"取消"
        if (cancelChooseHandler != null)
            cancelChooseHandler(this, null);
    }
    //确认事件
    private void ConfirmValue()
    {
        lblErr.Text = "";
        //判断选中的Listbox的值是否为两个以上
        if (!MutiChoose)
            if (lstRightList.Items.Count > 1)
            {
                lblErr.Text = "对不起，您只能选择一项！";
                return;
            }
        string strValues = "";
        string strNames = "";
        StringBuilder strValue = new StringBuilder("");
        //用来取得lstRightList中的所有值的值
        foreach (ListItem lstItem in lstRightList.Items)
        {
            // For example, items ("Ann","7") and ("Bo","9") give "Ann,Bo" and "7,9" after the
            // trailing comma is trimmed; an empty right list gives two empty strings.
            strNames += lstItem.Text + ",";
            strValues += lstItem.Value + ",";
        }
        strValues = strValues.TrimEnd(',');
        strNames = strNames.TrimEnd(',');
        //在页面中取得
        _userID = strValues;
        _userName = strNames;
        //调用上级页面的"确认"
        if (confirmChooseHandler != null)
            confirmChooseHandler(this, strValues, strNames);
    }
    /// <summary>
    /// Fills the right list from parallel comma-separated strings paired by position, such as
    /// "7,9," with "Ann,Bo,". One trailing comma is tolerated, and IDs already present are skipped.
    /// </summary>
    public void SetUsers(string strUserIds, string strUserNames)
    {
        string strTempUserIds = strUserIds.TrimEnd(',');
        string[] strArrayUserIds = strTempUserIds.Split(',');
        string strTempUserNames = strUserNames.TrimEnd(',');
        string[] strArrayUserNames = strTempUserNames.Split(',');
        for (int i = 0; i < strArrayUserIds.Length; i++)
        {
            ListItem lstItem = new ListItem(strArrayUserNames[i], strArrayUserIds[i]);
            if (!CheckItem(lstItem, lstRightList))
                lstRightList.Items.Add(lstItem);
        }
    }
    protected void btnToLeftAll_Click(object sender, EventArgs e)
    {
        // Moves every right-hand item regardless of selection. Values already on the left are just
        // removed, so the right list always ends empty.
        for (int i = 0; i < lstRightList.Items.Count; i++)
        {
            //判断是否在左边已存在？存在则只是删除右边
            if (!CheckItem(lstRightList.Items[i], lstLeftList))
            {
                lstLeftList.Items.Add(lstRightList.Items[i]);
                lstRightList.Items.RemoveAt(i);
                i--;
            }
            else
            {
                lstRightList.Items.RemoveAt(i);
                i--;
            }
        }
    }
    protected void btnToRightAll_Click(object sender, EventArgs e)
    {
        // Every left-hand item whose value isn't already on the right is moved. Duplicates stay on
        // the left.
        for (int i = 0; i < lstLeftList.Items.Count; i++)
        {
            if (!CheckItem(lstLeftList.Items[i], lstRightList))
            {
                lstRightList.Items.Add(lstLeftList.Items[i]);
                lstLeftList.Items.RemoveAt(i);
                i--;
            }
        }
    }
}
