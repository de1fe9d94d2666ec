/*
 * Creates or edits a user account and assigns the user's organizational positions by picking
 * organizations from a tree. On first load the page checks the viewing right and builds the
 * organization tree from the root types downward. When the query string carries an id, it also
 * fills the form and position labels from that user. Choosing a tree node accepts only bottom-type
 * organizations and writes the path from the root down to that node into two labels. Saving reads
 * the id label back into positions, then adds a user when the hidden id is "0" or updates the
 * stored user otherwise. The hidden id and both labels carry the state between postbacks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Reflection;


using SMART_Authority.Model;
using LMS;

public partial class UserInfo_userEFRM : LMS.PageBase
{
    /// <summary>
    /// One service client per page instance serves every lookup and save made during the request.
    /// </summary>
    private AuthorityServiceClient client = new AuthorityServiceClient();
    SMART.Web.Tool.str str = new SMART.Web.Tool.str();
    protected void Page_Load(object sender, EventArgs e)
    {
        //检查权限
        if (!CheckRight("LMSUserSEE"))
        {
            // Response.Redirect with only a URL ends the response, so a user without the right
            // never reaches the binding below.
            Response.Redirect("../Err_NoRight.aspx");
        }
        // Tree and form are built only on the first request; later postbacks rely on view state so
        // the selection and edited fields survive.
        if (!IsPostBack)
        {
            BindRoot();
            BindData();
        }
    }
    void InitData()
    {
        IList<Organization> lsOrg = client.GetOrganizationList();
        DataSet dsOrg = ConvertToDataSet<Organization>(lsOrg);
        Common.BindDropDownList(ddlDepartment, dsOrg, "0"
            , "id", "preid", "cname", -1, "");
    }
    void BindData()
    {
        // Without an id the form keeps its markup defaults, and hideId keeps the value that
        // btnSave_Click treats as a new user.
        if (Request.QueryString["id"] != null)
        {
            string strUserID = Request.QueryString["id"].ToString();

            hideId.Value = strUserID;
            User us = client.GetUserById(strUserID);

            // The id returned by the service replaces the raw query value, so saving works with
            // the stored user's id.
            hideId.Value = us.ID;
            txtCName.Text = us.UserCName;
            txtLoginName.Text = us.LoginName;


            ddlSex.SelectedValue = us.Sex;
            if (us.IsActive.Value)
            {
                rbtnActive.Checked = true;
            }
            else
            {
                rbtnDeActive.Checked = true;
            }

            // The labels are cleared before the loop, so rebinding after a save does not append to
            // the old text.
            lblPosition.Text = "";
            lblPositionId.Text = "";

            IList<Position> lsPos = client.GetUserPositionList(us.ID);
            // Each position adds "orgId|orgType-" to the id label and "orgName-" to the name
            // label. Two positions A/T1 and B/T2 give "A|T1-B|T2-", the format that btnSave_Click
            // splits on '-' and then '|'.
            for (int i = 0; i < lsPos.Count; i++)
            {
                Organization org = client.GetOrganization(lsPos[i].OrganizationID);
                lblPosition.Text += org.CName + "-";
                lblPositionId.Text += org.ID + "|" + lsPos[i].OrganizationType + "-";
            }

        }
    }
    void BindRoot()
    {
        // Root types are those whose previous type id is "0". Each organization of a root type
        // becomes a top-level node, and BindSubNode then fills its branch depth-first.
        IList<OrganizationType> lstRootType = client.GetOrganizationTypeListByPreTypeId("0");
        for (int i = 0; i < lstRootType.Count; i++)
        {
            IList<Organization> lstRootOrg = client.GetOrganizationListByTypeId(lstRootType[i].ID);
            for (int j = 0; j < lstRootOrg.Count; j++)
            {
                TreeNode tn = new TreeNode();
                tn.Text = lstRootOrg[j].CName;
                tn.Value = lstRootOrg[j].ID;
                TreeView1.Nodes.Add(tn);

                BindSubNode(tn, lstRootOrg[j].ID);
            }
            lstRootOrg = null;
        }
        lstRootType = null;
    }
    /// <summary>
    /// Recursion stops at organizations with no children. The bottom type is fetched again on every
    /// call, so a tree costs one extra service call per node visited.
    /// </summary>
    void BindSubNode(TreeNode node, string strPreID)
    {
        OrganizationType lstbottomnode = client.GetBottomNode();

        IList<Organization> lstorg = client.GetOrganizationListByPreId(strPreID);
        for (int i = 0; i < lstorg.Count; i++)
        {
            TreeNode tnSub = new TreeNode();
            tnSub.Text = lstorg[i].CName;
            tnSub.Value = lstorg[i].ID;

            // Bottom-level organizations, the only ones ReturnValue accepts, are marked with green
            // font markup inside the node text itself.
            if (lstbottomnode.ID == lstorg[i].TypeID)
            {
                tnSub.Text = "<font color='Green'>" + tnSub.Text + "</font>";
            }

            node.ChildNodes.Add(tnSub);

            BindSubNode(tnSub, lstorg[i].ID);
        }
        lstorg = null;

    }


    /// <summary>
    /// Builds one table named after T, with a column for each public instance property, created on
    /// first use. Columns get DataColumn's default type, string. Null or empty input returns null
    /// instead of an empty DataSet. Null items are skipped, so a list of only nulls yields a table
    /// with no columns.
    /// </summary>
    public static DataSet ConvertToDataSet<T>(IList<T> list) where T : class
    {
        if (list == null || list.Count <= 0)
        {
            return null;
        }

        DataSet dsDataSet = new DataSet();
        DataTable dtDataTable = new DataTable(typeof(T).Name);


        PropertyInfo[] myPropertyInfo = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);

        foreach (T t in list)
        {
            if (t == null)
            {
                continue;
            }
            DataRow row = dtDataTable.NewRow();

            for (int i = 0, j = myPropertyInfo.Length; i < j; i++)
            {
                PropertyInfo pi = myPropertyInfo[i];

                string name = pi.Name;

                if (dtDataTable.Columns[name] == null)
                {
                    DataColumn column = new DataColumn(name);

                    dtDataTable.Columns.Add(column);

                }

                row[name] = pi.GetValue(t, null);
            }

            dtDataTable.Rows.Add(row);
        }

        dsDataSet.Tables.Add(dtDataTable);
        return dsDataSet;
    }
    protected void ddlDepartment_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        // Checks run in order: login name, Chinese name, then a chosen position. The first failure
        // shows a message and stops the save.
        if (txtLoginName.Text.Trim().Equals(""))
        {
            Js.InfoArtMsg(this, "请填写登录名！");
            return;
        }

        if (txtCName.Text.Trim().Equals(""))
        {
            Js.InfoArtMsg(this, "请填写中文名！");
            return;
        }

        if (lblPositionId.Text.Trim().Equals(""))
        {
            Js.InfoArtMsg(this, "请选择用户所属！");
            return;
        }

        User newus = new User();

        // "0" in hideId marks a new user; BindData sets any other value from the loaded user.
        if (hideId.Value.Equals("0"))
        {

            // Login names must be unique among users whose deleteflag is 0. Single quotes are
            // doubled because the text is embedded in a condition string.
            IList<User> lstUs = client.GetUserByCondition(" and loginname ='" + txtLoginName.Text.Trim().Replace("'", "''") + "' and deleteflag=0 ");

            if (lstUs.Count > 0)
            {
                Js.InfoArtMsg(this, "登录名已存在，请另外命名！");
                return;
            }


            newus.LoginName = txtLoginName.Text.Trim();
            newus.Phone = "";
            newus.UserEName = "";
            newus.UserCName = txtCName.Text.Trim();
            newus.Tel = "";
            newus.Sex = ddlSex.SelectedValue;
            newus.Email = "";
            if (newus.Sex.Equals("M"))
            {
                newus.PhotoURL = "~/images/png-0622.png";
            }
            else
            {
                newus.PhotoURL = "~/images/png-0623.png";
            }
            newus.DeleteFlag = false;
            if (rbtnActive.Checked)
            {
                newus.IsActive = true;
            }
            else
            {
                newus.IsActive = false;
            }
            try
            {
                // The new user's password is the MD5 of the configured default, and the success
                // message shows that default in plain form.
                newus.Password = MD5.MD5.SetMD5(System.Configuration.ConfigurationManager.AppSettings["DefaultPassWord"].ToString());
                client.AddUser(newus, lblPositionId.Text.TrimEnd('|'));
                Js.InfoArtMsg(this, "新增用户成功！初始密码为" + System.Configuration.ConfigurationManager.AppSettings["DefaultPassWord"].ToString(), "succeed");
            }
            catch
            {
                Js.InfoArtMsg(this, "添加失败!");
            }
        }
        else
        {
            newus = client.GetUserById(hideId.Value);

            // Despite its name, this holds the stored login name. The uniqueness query below runs
            // only when the name was changed.
            string LoginPWD = newus.LoginName;
            newus.LoginName = txtLoginName.Text.Trim();

            newus.UserCName = txtCName.Text.Trim();
            newus.Sex = ddlSex.SelectedValue;

            newus.DeleteFlag = false;
            if (rbtnActive.Checked)
            {
                newus.IsActive = true;
            }
            else
            {
                newus.IsActive = false;
            }

            if (LoginPWD != txtLoginName.Text.Trim())
            {
                IList<User> lstUs = client.GetUserByCondition(" and loginname ='" + txtLoginName.Text.Trim().Replace("'", "''") + "' and deleteflag=0 ");

                if (lstUs.Count > 0)
                {
                    Js.InfoArtMsg(this, "登录名已存在，请另外命名！");
                    return;
                }
            }

            IList<Position> lstPosition = new List<Position>();
            // Each '-' segment becomes one Position. After selecting leaf L under P under root R,
            // the label is "R|tR-P|tP-L|tL-", which after trimming gives three positions: R, P and
            // L.
            string[] DepartmentArr = lblPositionId.Text.TrimEnd('-').Split('-');
            for (int i = 0; i < DepartmentArr.Length; i++)
            {
                Position newpos = new Position();
                newpos.OrganizationID = DepartmentArr[i].ToString().Split('|')[0];
                newpos.OrganizationType = DepartmentArr[i].ToString().Split('|')[1];
                newpos.UserID = newus.ID;

                lstPosition.Add(newpos);
            }


            try
            {
                //更新用户及职务
                client.UpdateUserAndPos(newus, lstPosition.ToArray());
                // Rebinding refreshes the labels from the positions as stored after the update.
                BindData();
                Js.InfoArtMsg(this, "更新成功！更新将于用户下次登录时生效！", "succeed");
            }
            catch
            {
                Js.InfoArtMsg(this, "更新失败");
            }
        }
    }
    protected void TreeView1_SelectedNodeChanged(object sender, EventArgs e)
    {
        ReturnValue();
    }

    /// <summary>
    /// Only bottom-type organizations are accepted; any other node leaves the labels unchanged. A
    /// valid pick replaces the previous selection rather than adding to it.
    /// </summary>
    void ReturnValue()
    {

        StringBuilder strbtext = new StringBuilder("");

        TreeNode tn = TreeView1.SelectedNode;

        Organization tempOrg = client.GetOrganization(tn.Value);
        OrganizationType tempOrgType = client.GetBottomNode();

        if (tempOrgType.ID != tempOrg.TypeID)
        {
            Js.InfoArtMsg(this, "请选择底层机构!");
            return;
        }

        string strOrgList = "";
        string strOrgListValue = "";

        ReadParent(tn, ref strOrgList, ref strOrgListValue);

        // The id string ends with '-', so trimming '|' leaves it unchanged; the trailing '-' is
        // removed later by the save code's TrimEnd('-').
        lblPositionId.Text = strOrgListValue.TrimEnd('|');
        lblPosition.Text = strOrgList.TrimEnd('-');
    }

    /// <summary>
    /// Walks up from the selected node and prepends each level, so both strings read root-first.
    /// The name text includes any font markup added in BindSubNode.
    /// </summary>
    void ReadParent(TreeNode tn, ref string strOrgList, ref string strOrgListValue)
    {
        Organization Org = client.GetOrganization(tn.Value);


        strOrgList = tn.Text + "-" + strOrgList;
        strOrgListValue = tn.Value + "|" + Org.TypeID + "-" + strOrgListValue;

        if (tn.Parent != null)
        {
            ReadParent(tn.Parent, ref strOrgList, ref strOrgListValue);
        }
    }
    protected void btnReturn_Click(object sender, EventArgs e)
    {
        Response.Redirect("UserLFRM.aspx");
    }
}
