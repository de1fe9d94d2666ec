/*
 * Lets an editor view and change which action rights a user group (named by the GroupId query
 * value) holds within one module. On the first load it fills the module drop-down as an indented
 * tree, then loads the group's current rights and the editor's own rights before binding the
 * function grid. Each grid row builds one checkbox per action of that function, ticking those the
 * group holds and disabling those the editor lacks. Saving gathers every ticked box in the grid
 * and sends the whole set for the chosen group and module in one call.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SMART.Web.Tool;
using SMART.Web.Lib;
using SMART_Authority.Model;
public partial class Authority_UserGroupRight : LMS.PageBase
{
    str str = new str();
    assistant ass = new assistant();
    AuthorityServiceClient client = new AuthorityServiceClient();
    /// <summary>
    /// Filled by BindRight and read by gvFuncation_RowDataBound, so BindRight must run before the
    /// grid is bound on the same request; it is an instance field and starts empty on every
    /// request.
    /// </summary>
    string userRight;
    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {
            // Users without the page's view right are sent to the no-right page before any data is
            // loaded.
            if (!CheckRight("LMSUserGroupRightSEE"))
                Response.Redirect("~/Err_NoRight.aspx");
            InitData();
            // Called by hand because no control raised the event; it cascades into module binding,
            // rights loading and grid binding.
            ddlSubSys_SelectedIndexChanged(this, null);
            if (Request.QueryString["GroupId"] != null)
            {
                lblUserGroupName.Text = client.GetUserGroup(Request.QueryString["GroupId"].ToString()).CName;
            }
        }
    }
    private void InitData()
    {
    }
    protected void ddlSubSys_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindRootModule();
        ddlModule_SelectedIndexChanged(this, null);
    }

    private void BindRootModule()
    {
        ddlModule.Items.Clear();
        // Only modules whose parent id is "0" are roots; each root is followed at once by its
        // whole subtree, so the list reads in tree order.
        IList<Module> lstModule = client.GetModuleListByPreId("0", "0005");
        for (int i = 0; i < lstModule.Count; i++)
        {
            ddlModule.Items.Add(new ListItem(lstModule[i].CName, lstModule[i].ID));
            BindSubModule(ddlModule, lstModule[i].ID, 1);
        }
        lstModule = null;
    }

    /// <summary>
    /// Recursive depth-first walk: each child is added right after its parent with intLength indent
    /// characters, then its own children at intLength + 1. For example, a root, its child and a
    /// grandchild get 0, 1 and 2 indents.
    /// </summary>
    private void BindSubModule(DropDownList dll, string strPreID, int intLength)
    {
        IList<Module> lstModule = client.GetModuleListByPreId(strPreID, "0005");
        for (int i = 0; i < lstModule.Count; i++)
        {
            dll.Items.Add(new ListItem(SpaceLength(intLength) + lstModule[i].CName, lstModule[i].ID));
            BindSubModule(dll, lstModule[i].ID, intLength + 1);
        }
        lstModule = null;
    }

    /// <summary>
    /// Builds i copies of the indent character; i of 0 or less gives an empty string.
    /// </summary>
    private string SpaceLength(int i)
    {
        string strReturn = "";
        for (int j = 0; j < i; j++)
        {
            strReturn += "　";
        }
        return strReturn;
    }

    protected void ddlModule_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Rights must be loaded before the grid is bound, because the row handler reads
        // ViewState["RightString"] and userRight.
        BindRight(Request.QueryString["GroupId"].ToString(), ddlModule.SelectedValue);
        BindgvFuncation(ddlModule.SelectedValue);
    }

    private void BindgvFuncation(string strModuleId)
    {
        // An empty selection, such as when no module exists, leaves the grid as it was.
        if (!strModuleId.Equals(""))
        {
            Module module_SEt = client.GetModule(strModuleId);
            // Single quotes in the id are doubled before it is placed in the filter text.
            gvFuncation.DataSource = client.GetFunctionList(" and deleteflag=0 and ModuleId='" + strModuleId.Replace("'", "''") + "'");
            gvFuncation.DataBind();
        }
    }
    /// <summary>
    /// 绑定权限
    /// </summary>
    /// <param name="strGroupId"></param>
    /// <param name="strModuleId"></param>
    private void BindRight(string strGroupId, string strModuleId)
    {
        // Loads the group's non-deleted rights for this module and joins their codes with a
        // trailing bar, for example "A|B|".
        IList<ActionFunGroup> ligfs = client.GetActionFunGroupList(" and DeleteFlag=0 and ModuleID='" + strModuleId.Replace("'", "''") + "' and GroupID='" + strGroupId.Replace("'", "''") + "'");
        string rightString = string.Empty;
        for (int i = 0; i < ligfs.Count; i++)
        {
            rightString += ligfs[i].ActionFunCode + "|";
        }
        // Kept in ViewState so it is still present when the grid is bound again on a later
        // postback.
        ViewState["RightString"] = rightString;
        // The rights the editor holds now, from the authority server, not from the cookie.
        userRight = "";
        foreach (System.Data.DataRow dr in new WebServiceLogin.WSLogin().GetUserRight(SysAccess.UserId, System.Configuration.ConfigurationManager.AppSettings["SysId"]).Rows)
        {
            // Joined with a trailing comma, for example "A,B,".
            userRight += dr["ActionFunCode"] + ",";
        }
    }
    /// <summary>
    /// 绑定操作列表
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvFuncation_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            Label lbFunID = (Label)e.Row.FindControl("lbFunId");
            Image imgP = (Image)e.Row.FindControl("imgP");
            Label lbFunCode = (Label)e.Row.FindControl("lbFunCode");
            Label lbPreFunId = (Label)e.Row.FindControl("lbPreFunId");
            LinkButton lbtnName = (LinkButton)e.Row.FindControl("lbtnName");
            CheckBoxList cblstAction = (CheckBoxList)e.Row.FindControl("chkAction");
            // Nested loops pair every action with this function's action-functions; a checkbox is
            // added for each matching pair, in action order, valued with the action-function code.
            IList<XAction> xActionLEt = client.GetActionList();
            IList<ActionFun> actionFunLEt = client.GetActionFunListByFunCode(lbFunCode.Text);
            for (int i = 0; i < xActionLEt.Count; i++)
            {
                for (int j = 0; j < actionFunLEt.Count; j++)
                {
                    if (actionFunLEt[j].ActionCode.Equals(xActionLEt[i].ActionCode))
                    {
                        cblstAction.Items.Add(new ListItem(xActionLEt[i].CName, actionFunLEt[j].ActionFunCode));
                    }
                }
            }
            // A parent id of "0" marks a top-level function, shown bold on a tinted row; others
            // are indented with spaces instead.
            if (lbPreFunId.Text.Equals("0"))
            {
                lbtnName.Font.Bold = true;
                e.Row.BackColor = System.Drawing.Color.AliceBlue;
                imgP.ImageUrl = "../images/44.gif";
            }
            else
            {
                lbtnName.Text = "&nbsp;&nbsp;&nbsp;&nbsp;" + lbtnName.Text;
                e.Row.BackColor = System.Drawing.Color.White;
                imgP.ImageUrl = "../images/44.gif";
            }
            string rightstring = ViewState["RightString"].ToString();
            foreach (ListItem li in cblstAction.Items)
            {
                // Both value and list are wrapped in bars so each code, including the first and
                // last, is framed the same way: "|A|" is tested against "|A|B||".
                if (str.IsTagStringInTagString("|" + li.Value + "|", "|" + rightstring + "|"))
                {
                    li.Selected = true;
                }
                // Same framing with commas: ",A," against ",A,B,". A box stays enabled only for
                // codes the editor holds, so the editor cannot tick a right they lack.
                if (!str.IsTagStringInTagString("," + li.Value + ",", "," + userRight))
                {
                    li.Enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// 权限保存
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        string groupId = Request.QueryString["GroupId"].ToString();
        string moduleId = ddlModule.SelectedValue;
        IList<ActionFunGroup> lstActionFunGroup = new List<ActionFunGroup>();
        string rightKey = "";
        string rights = "";
        // Every ticked box in every row is collected, whether enabled or not, so rights already
        // ticked but outside the editor's reach are saved again as they were.
        foreach (GridViewRow gridviewrow in gvFuncation.Rows)
        {
            if (gridviewrow.RowType == DataControlRowType.DataRow)
            {
                CheckBoxList cblstAction = (CheckBoxList)gridviewrow.FindControl("chkAction");
                foreach (ListItem li in cblstAction.Items)
                {
                    if (li.Selected)
                    {
                        ActionFunGroup am = new ActionFunGroup();
                        am.ActionFunCode = li.Value;
                        am.DeleteFlag = false;
                        am.GroupID = groupId;
                        am.ModuleID = moduleId;
                        lstActionFunGroup.Add(am);
                        rightKey += am.ActionFunCode + ",";
                        rights += am.ActionFunCode + ",";
                    }
                }
            }
        }
        // Drops the last comma; with nothing ticked the string is empty.
        rights = rights.TrimEnd(',');
        try
        {
            // Sends the complete set of codes for this group and module. Any exception is caught
            // and only the failure dialog is shown.
            client.SaveGroupRight(groupId, moduleId, rights);
            ScriptManager.RegisterStartupScript(UpdatePanel1, GetType(), "click", "art.dialog( {content:'保存成功!',lock:true,icon:'succeed',width:'200px'},function(){ return true; });", true);
        }
        catch
        {
            ScriptManager.RegisterStartupScript(UpdatePanel1, GetType(), "click", "art.dialog( {content:'保存失败!',lock:true,icon:'alert',width:'200px'},function(){ return true; });", true);
        }
    }
    /// <summary>
    /// 获取全选
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvFuncation_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // The name link toggles its row: CommandArgument "1" means the next click ticks all, "0"
        // means it clears all.
        if (e.CommandName.Equals("checkall"))
        {
            Control c = e.CommandSource as Control;
            GridViewRow a = c.NamingContainer as GridViewRow;
            Int32 intRowIndex = a.RowIndex;
            GridViewRow b = gvFuncation.Rows[intRowIndex];
            LinkButton lbtnName = (LinkButton)b.FindControl("lbtnName");
            CheckBoxList cblstAction = (CheckBoxList)b.FindControl("chkAction");
            if (lbtnName.CommandArgument.Equals("1"))
            {
                for (int i = 0; i < cblstAction.Items.Count; i++)
                {
                    // Disabled boxes are skipped in both directions, so the toggle never changes a
                    // right the editor does not hold.
                    if (cblstAction.Items[i].Enabled)
                        cblstAction.Items[i].Selected = true;
                }
                lbtnName.CommandArgument = "0";
            }
            else
            {
                for (int i = 0; i < cblstAction.Items.Count; i++)
                {
                    if (cblstAction.Items[i].Enabled)
                        cblstAction.Items[i].Selected = false;
                }
                lbtnName.CommandArgument = "1";
            }
        }
    }
}
