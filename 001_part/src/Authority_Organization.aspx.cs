/*
 * Edit page for one organization record. On first load it checks the LMSOrgSEE right, fills the
 * type dropdown as an indented tree, fills the parent-organization dropdown and, when an Id query
 * value is present, loads that record into the form. The parent choices depend on the OrgCfgType
 * app setting and on the selected type, so changing the type rebinds them. hideId holds "0" for a
 * new record. The save, add and delete handlers go through the service client and report results
 * in client dialogs, which also reload frames in the parent window.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SMART.Web.Tool;
using SMART.Web.Lib;
using SMART_Authority.Model;
public partial class Authority_Organization : LMS.PageBase
{
    /// <summary>
    /// One client per page instance, shared by every read and write below.
    /// </summary>
    AuthorityServiceClient client = new AuthorityServiceClient();
    protected void Page_Load(object sender, EventArgs e)
    {
        // If the user cancels the confirm, the script returns false and the postback is stopped,
        // so btnDel_Click runs only after confirmation.
        btnDel.Attributes.Add("onclick", "javascript:return confirm('您确定要进行删除操作吗？');");
        if (!IsPostBack)
        {
            if (!CheckRight("LMSOrgSEE"))
                Response.Redirect("~/Err_NoRight.aspx");

            // BindOrganization reads ddlTree.SelectedValue, so the type list must be filled first.
            BindRootOrganizationType();

            BindOrganization();

            if (Request.QueryString["Id"] != null)
            {
                hideId.Value = Request.QueryString["Id"].ToString();
                // BindOrganization above ran before hideId was set; BindData rebinds the parent
                // list through ddlTree_SelectedIndexChanged, so the exclusion of the record itself
                // then uses the real Id.
                BindData();
            }
            else
            {
                // A new record defaults to active.
                rbtnActive.Checked = true;
            }

        }
    }

    /// <summary>
    /// 配置文件input用户填写的机构如果遇到相同的机构，特殊用。
    /// </summary>
    private void BindOrganization()
    {
        // Mode "0" offers, as parents, the organizations of the type one level above the selected
        // type. If the selected type's PreTypeID is "0", only the root option with value "0" is
        // offered.
        if (ConfigurationManager.AppSettings["OrgCfgType"].ToString() == "0")
        {
            ddlOrg.Items.Clear();
            OrganizationType orgSEt = client.GetOrgType(ddlTree.SelectedValue);
            if (orgSEt.PreTypeID.Equals("0"))
            {
                ddlOrg.Items.Insert(0, new ListItem("根机构", "0"));
            }
            else
            {
                // Steps one level up the type chain and lists the organizations of that parent
                // type.
                orgSEt = client.GetOrgType(orgSEt.PreTypeID);
                IList<Organization> orgLEt = client.GetOrganizationListByTypeId(orgSEt.ID);
                for (int i = 0; i < orgLEt.Count; i++)
                {
                    ddlOrg.Items.Add(new ListItem(orgLEt[i].CName, orgLEt[i].ID));
                }
                ddlOrg.Items.Insert(0, new ListItem("请选择", "0"));
                orgLEt = null;
                orgSEt = null;
            }
        }
        /// <summary>
        /// 配置文件select下拉框的机构如果有相当数量的重复的机构名称时使用，机构下拉框以机构创建者的权限范围为准。
        /// configutation/OrgCfgType 的value为 1
        /// </summary>
        else if (ConfigurationManager.AppSettings["OrgCfgType"].ToString() == "1")
        {
            //作为机构树的叶子节点，即机构分类中最末级为机构类型的节点
            OrganizationType orgSEt = client.GetBottomNode();
            // Returning here skips the Clear below, so ddlOrg keeps its previous items.
            if (orgSEt == null)
            {
                return;
            }
            //所有的机构
            IList<Organization> allOrgList = client.GetOrganizationListByCon((" and deleteflag=0 and typeid <>'" + orgSEt.ID + "' order by sortheight desc"));
            //所有机构除去机构本身。
            var exceptOwnOrgLEt = allOrgList.Where(x=>x.ID!=hideId.Value).ToList();
            ddlOrg.Items.Clear();
            // When the record itself was the only candidate, or no candidates exist, only the root
            // option "0" remains.
            if (exceptOwnOrgLEt.Count == 0)
            {
                ddlOrg.Items.Insert(0, new ListItem("根机构", "0"));
            }
            else
            {
                // The list becomes a DataSet so the helper can bind it by the id, preid and cname
                // column names, starting from parent "0".
                DataSet orgDs = Common.ConvertToDataSet<Organization>(exceptOwnOrgLEt);
                //下拉框中的值为一级级加-
                Common.BindDropDownList(ddlOrg, orgDs, "0", "id", "preid", "cname", -1, "");
            }
        }
    }

    /// <summary>
    /// 绑定机构分类
    /// </summary>
    private void BindRootOrganizationType()
    {
        // Top-level types are those whose parent id is "0". Each is added and then immediately
        // followed by its descendants, so the flat list reads depth-first as a tree.
        IList<OrganizationType> lstOrganizationType = client.GetOrganizationTypeListByPreTypeId("0");
        for (int i = 0; i < lstOrganizationType.Count; i++)
        {
            ddlTree.Items.Add(new ListItem(lstOrganizationType[i].CName, lstOrganizationType[i].ID));
            BindSubOrganizationType(ddlTree, lstOrganizationType[i].ID, 1);
        }
        lstOrganizationType = null;
    }

    /// <summary>
    /// Recursive depth-first fill. intLength is the depth and sets the indent: a child of a
    /// top-level type gets one leading space and a grandchild gets two. Recursion ends at a type
    /// that has no children.
    /// </summary>
    private void BindSubOrganizationType(ListControl dll, string strPreTypeID, int intLength)
    {
        IList<OrganizationType> lstOrganizationType = client.GetOrganizationTypeListByPreTypeId(strPreTypeID);
        for (int i = 0; i < lstOrganizationType.Count; i++)
        {
            dll.Items.Add(new ListItem(SpaceLength(intLength) + lstOrganizationType[i].CName, lstOrganizationType[i].ID));
            BindSubOrganizationType(dll, lstOrganizationType[i].ID, intLength + 1);
        }
        lstOrganizationType = null;
    }

    /// <summary>
    /// Returns i full-width spaces; zero or a negative i gives an empty string.
    /// </summary>
    private static string SpaceLength(int i)
    {
        string strReturn = "";
        for (int j = 0; j < i; j++)
        {
            strReturn += "　";
        }
        return strReturn;
    }

    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindData()
    {
        // The record is read by the query Id, not by hideId.
        Organization orgSet = client.GetOrganization(Request.QueryString["Id"].ToString());
        txtCName.Text = orgSet.CName;
        txtEName.Text = orgSet.EName;
        txtSName.Text = orgSet.ShortName;
        txtSortHeight.Text = orgSet.SortHeight;
        if (orgSet.IsActive.Value)
        {
            rbtnActive.Checked = true;
        }
        else
        {
            rbtnDeActive.Checked = true;
        }

        // Order matters: select the type, rebind the parent list for that type, then select the
        // parent. Selecting PreID before the rebind would target the old items.
        ddlTree.SelectedValue = orgSet.TypeID;
        ddlTree_SelectedIndexChanged(this, null);
        ddlOrg.SelectedValue = orgSet.PreID;
    }
    /// <summary>
    /// 机构保存
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // Checks run in order, and the first failing one shows its dialog and stops the save.
        if (txtCName.Text.Trim().Equals(""))
        {
            ScriptManager.RegisterStartupScript(UpdatePanel1, GetType(), "click", "art.dialog( {content:'请填写中文名称',lock:true,icon:'alert',width:'200px'},function(){ return true; });", true);
            return;
        }
        if (ddlOrg.SelectedValue == "")
        {
            ScriptManager.RegisterStartupScript(UpdatePanel1, GetType(), "click", "art.dialog( {content:'请设置机构所属!',lock:true,icon:'alert',width:'200px'},function(){ return true; });", true);
            return;
        }
        if (ddlTree.SelectedValue == "")
        {
            ScriptManager.RegisterStartupScript(UpdatePanel1, GetType(), "click", "art.dialog( {content:'请设置机构类型!',lock:true,icon:'alert',width:'200px'},function(){ return true; });", true);
            return;
        }

        Organization org;
        // && binds before ||, so a new object is made when there is no Id, or when an Id exists
        // but btnAdd set hideId to "0". Otherwise the stored record is reloaded, so fields not on
        // the form keep their values.
        if (hideId.Value.Equals("0") && Request.QueryString["Id"] != null || Request.QueryString["Id"] == null)
        {
            org = new Organization();
        }
        else
        {
            org = client.GetOrganization(Request.QueryString["Id"].ToString());
        }
        org.CName = txtCName.Text;
        org.EName = txtEName.Text;
        org.ShortName = txtSName.Text;
        org.SortHeight = txtSortHeight.Text;
        if (rbtnActive.Checked)
        {
            org.IsActive = true;
        }
        else
        {
            org.IsActive = false;
        }
        org.TypeID = ddlTree.SelectedValue;
        org.PreID = ddlOrg.SelectedValue;
        // The first top-level type counts as the root type, and any save using it is refused,
        // updates included. Example: if ott[0].ID is "T1" and ddlTree holds "T1", the message
        // shows and nothing is saved.
        IList<OrganizationType> ott = client.GetOrganizationTypeListByPreTypeId("0");
        if (ott.Count > 0)
        {
            if (org.TypeID == ott[0].ID)
            {
                Js.InfoArtMsg(this, "根机构类型的机构只能有一个！");
                return;
            }
        }
        try
        {
            // hideId decides between add and update. It is not reset after an add, so saving again
            // adds another record.
            if (hideId.Value.Equals("0"))
            {
                org.DeleteFlag = false;
                client.AddOrganization(org);
            }
            else
            {
                client.UpdateOrganization(org);
            }
            // On success the left frame is reloaded and the text fields are cleared.
            ScriptManager.RegisterStartupScript(UpdatePanel1, GetType(), "click", "art.dialog( {content:'保存成功!',lock:true,icon:'succeed',width:'200px'},function(){ return true; });" +
                "window.parent.newContents.location='OrganizationLeft.aspx';", true);
            txtCName.Text = "";
            txtEName.Text = "";
            txtSName.Text = "";
            txtSortHeight.Text = "";
        }
        catch (Exception)
        {
            // Every exception from add or update ends here as a generic failure dialog.
            ScriptManager.RegisterStartupScript(UpdatePanel1, GetType(), "click", "art.dialog( {content:'保存失败!',lock:true,icon:'errot',width:'200px'},function(){ return true; });", true);
        }
        finally
        {
            // Runs after both outcomes of the try, but not after the early returns above it.
            ScriptManager.RegisterStartupScript(UpdatePanel1, GetType(), "click", "window.parent.newMain.location='Organization.aspx';", true);
        }
    }

    /// <summary>
    /// 新增机构
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        // Setting hideId to "0" sends the next save down the add path. The dropdown selections are
        // kept.
        hideId.Value = "0";
        txtCName.Text = "";
        txtEName.Text = "";
        txtSName.Text = "";
        txtSortHeight.Text = "";
        rbtnActive.Checked = true;
    }

    /// <summary>
    /// 删除机构
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnDel_Click(object sender, EventArgs e)
    {

        try
        {
            // Deletion is refused while any user is found for this organization.
            if (client.GetUserByCon(Request.QueryString["Id"].ToString(), "", "").Length > 0)
            {
                ScriptManager.RegisterStartupScript(UpdatePanel1, GetType(), "click", "art.dialog( {content:'删除失败！该机构下存在用户!',lock:true,icon:'alert',width:'200px'},function(){ return true; });", true);
                return;
            }

            // Deletes only when no lower-level organization exists.
            if (client.OrgIsExistLowerLevel(Request.QueryString["Id"].ToString()) == 0)
            {
                client.DeleteOrganization(Request.QueryString["Id"].ToString());
                // Resets the form to the new-record state, so a later save adds.
                hideId.Value = "0";
                txtCName.Text = "";
                txtEName.Text = "";
                txtSName.Text = "";
                txtSortHeight.Text = "";
                rbtnActive.Checked = true;
                ScriptManager.RegisterStartupScript(UpdatePanel1, GetType(), "click", "art.dialog( {content:'删除成功!',lock:true,icon:'succeed',width:'200px'},function(){ return true; });;" +
                    "window.parent.newContents.location='OrganizationLeft.aspx';", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(UpdatePanel1, GetType(), "click", "art.dialog( {content:'删除失败！该机构包含子机构!',lock:true,icon:'error',width:'200px'},function(){ return true; });", true);
            }

        }
        catch
        {
            // Any exception, including a missing Id query value, shows the child-organization
            // message.
            ScriptManager.RegisterStartupScript(UpdatePanel1, GetType(), "click", "art.dialog( {content:'删除失败！该机构包含子机构!',lock:true,icon:'alert',width:'200px'},function(){ return true; });", true);
        }
    }

    /// <summary>
    /// BindData also calls this directly, with null event args.
    /// </summary>
    protected void ddlTree_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindOrganization();
    }
}
