/*
 * Lists, adds, edits and deletes user groups in a GridView through AuthorityServiceClient. It
 * always filters to groups that are not deleted and that belong to the organisation 'ALL'. Every
 * change is sent to the service and then followed by BindData, which reloads the grid from the
 * service. A new group begins as a placeholder row with ID "0", which btnAdd_Click puts at the top
 * in edit mode. RowUpdating reads that ID to choose between an add and an update.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SMART_Authority.Model;
using System.Collections.Generic;
using System.Threading;
using LMS;

public partial class Authority_UserGroupLFRM : PageBase
{
    SMART.Web.Tool.str str = new SMART.Web.Tool.str();
    /// <summary>
    /// One service client per page instance, shared by every handler in the request.
    /// </summary>
    AuthorityServiceClient client = new AuthorityServiceClient();
    protected void Page_Load(object sender, EventArgs e)
    {
        
        // Added on every load, including postbacks, so the client-side confirm stays on the delete
        // button.
        btnDel.Attributes.Add("onclick", "return CheckSelect('请选择您要删除的用户组！','您确定要删除所选用户组吗？');");
        if (!IsPostBack)
        {
            if (!CheckRight("LMSUserGroupSEE"))
                Response.Redirect("~/Err_NoRight.aspx");
            BindData();
        }
    }
    private void BindData()
    {
        //列出数据库中的所有用户组
        IList<UserGroup> il;
        // The condition fragment is passed as-is to the service; the grid reloads on each state
        // change instead of keeping its own data.
        il = client.GetUserGroupByCon(" and deleteflag=0 and BelongToOrgId='ALL'");
        gvUserGroup.DataSource = il;
        gvUserGroup.DataBind();
    }

    //将列表选定为可编辑状态
    protected void gvUserGroup_RowEditing(object sender, GridViewEditEventArgs e)
    {
        // Setting EditIndex only takes effect after the rebind that follows.
        gvUserGroup.EditIndex = e.NewEditIndex;
        BindData();
    }

    //将列表改变为取消编辑状态
    protected void gvUserGroup_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
        // -1 means no row is in edit mode; rebinding from the service also drops an unsaved
        // placeholder row.
        gvUserGroup.EditIndex = -1;
        BindData();
    }

    //完成列表的修改
    protected void gvUserGroup_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
        //列出数据库中当前记录的值。
        string strID = gvUserGroup.DataKeys[e.RowIndex].Value.ToString();
        // The cast needs templates named txtCName, txtEName, txtRemark and cboxIsActive in the
        // edit row.
        TextBox boxCName = (TextBox)gvUserGroup.Rows[e.RowIndex].FindControl("txtCName");
        string strCName = boxCName.Text;
        TextBox boxEName = (TextBox)gvUserGroup.Rows[e.RowIndex].FindControl("txtEName");
        string strEName = boxEName.Text;
        TextBox boxRemark = (TextBox)gvUserGroup.Rows[e.RowIndex].FindControl("txtRemark");
        string strRemark = boxRemark.Text;
        string strOrg = "ALL";
        CheckBox cboxIsActive = (CheckBox)gvUserGroup.Rows[e.RowIndex].FindControl("cboxIsActive");


        // Only an exactly empty Chinese name is rejected, and the row stays in edit mode; a name
        // of only spaces passes.
        if (strCName.Equals(""))
        {
            Js.InfoArtMsg(this, "请填写中文名！");
            return;
        }

        // "0" is the ID btnAdd_Click gives the placeholder row, so this branch creates a new group
        // and the else branch updates an existing one.
        if (strID.Equals("0"))
        {
            // Blocks the request thread for 3 seconds before saving.
            Thread.Sleep(3000);
            UserGroup ug = new UserGroup();
            ug.CName = strCName;
            ug.EName = strEName;
            if (cboxIsActive.Checked)
                ug.IsActive = true;
            else
                ug.IsActive = false;
            ug.Remark = strRemark;
            ug.DeleteFlag = false;
            // On any exception the row stays in edit mode and only a failure message is shown.
            try
            {
                ug.BelongToOrgId = strOrg;
                client.AddUserGroup(ug);
                gvUserGroup.EditIndex = -1;
                BindData();
                Js.InfoArtMsg(this, "更新成功！");
            }
            catch
            {
                Js.InfoArtMsg(this, "更新失败！");
            }
            
        }
        else
        {
            Thread.Sleep(3000);
            // The group is loaded first, so fields not edited in the grid, such as DeleteFlag,
            // keep their stored values.
            UserGroup ug = client.GetUserGroup(strID);
            ug.CName = strCName;
            ug.EName = strEName;
            
            
            if (cboxIsActive.Checked)
                ug.IsActive = true;
            else
                ug.IsActive = false;
            ug.Remark = strRemark;
            try
            {
                ug.BelongToOrgId = "ALL";
                client.UpdateUserGroup(ug);
                gvUserGroup.EditIndex = -1;
                BindData();
                Js.InfoArtMsg(this, "更新成功！", "succeed");
            }
            catch
            {
                Js.InfoArtMsg(this, "更新失败！");
            }
        }
    }

    //添加一行，用于填写用户组信息
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        // Copies the service result into a new list and inserts an unsaved group at index 0 with
        // EditIndex 0. The new row therefore opens for editing at the top, and saving it reaches
        // the ID "0" branch of RowUpdating.
        IList<UserGroup> il;
        il = client.GetUserGroupByCon(" and deleteflag=0 and BelongToOrgId='ALL'");
        IList<UserGroup> ilNew = new List<UserGroup>();
        foreach (UserGroup ug in il)
        {
            ilNew.Add(ug);
        }

        UserGroup ug1 = new UserGroup();
        ug1.ID = "0";
        ug1.IsActive = true;
        ug1.DeleteFlag = false;

        ilNew.Insert(0, ug1);

        gvUserGroup.DataSource = ilNew;
        gvUserGroup.EditIndex = 0;
        gvUserGroup.DataBind();
    }

    protected void btnDel_Click(object sender, EventArgs e)
    {
        CheckBox cboxSel;
        // Each checked row costs one service delete call. The success message appears even when no
        // row is checked, and an exception stops the loop partway.
        for (int i = 0; i < gvUserGroup.Rows.Count; i++)
        {
            cboxSel = (CheckBox)gvUserGroup.Rows[i].FindControl("chkSel");
            if (cboxSel.Checked == true)
            {
                string strID = gvUserGroup.DataKeys[i].Value.ToString();
                client.DeleteUserGroup(strID);
            }
        }
        Js.InfoArtMsg(this, "保存成功！", "succeed");
        BindData();
    }
    /// <summary>
    /// Rebinds with the same fixed 'ALL' filter; the selected item is not read.
    /// </summary>
    protected void ddlBottomOrg_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindData();
    }
}
