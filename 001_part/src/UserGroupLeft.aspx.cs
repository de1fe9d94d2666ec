/*
 * Fills a DataList with active user groups of the organisation 'ALL' and turns each item command
 * into script that moves the parent frame newMain to a rights, user-assignment or data-rights page
 * for that group. The group ID comes from the DataList keys.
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
using LMS;

public partial class Authority_UserGroupLeft : PageBase
{
    SMART.Web.Tool.str str = new SMART.Web.Tool.str();
    AuthorityServiceClient client = new AuthorityServiceClient();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Called with null arguments; the handler only rebinds, so neither argument is read.
            ddlBottomOrg_SelectedIndexChanged(this, null);
        }

    }
    private void BindData()
    {
        IList<UserGroup> ilg;
        ilg = client.GetUserGroupByCon(" and deleteflag = 0 and BelongToOrgId='ALL'");
        dlUserGroup.DataSource = ilg;
        dlUserGroup.DataBind();
    }

    protected void dlUserGroup_ItemCommand(object source, DataListCommandEventArgs e)
    {
        // The key of the clicked item is sent to the target page as the GroupId query value.
        string strGroupID = dlUserGroup.DataKeys[e.Item.ItemIndex].ToString();
        // Lower-casing makes the match case-insensitive, so "Right" and "RIGHT" both select this
        // branch.
        if (e.CommandName.ToLower().Equals("right"))
        //权限分配

        {
            // The script runs in the child frame and sets the location of the sibling frame named
            // newMain through its parent.
            string strScript = "<script language=javascript>parent.newMain.location.href='UserGroupRight.aspx?GroupId=" + strGroupID + "';</script>";
            // All three branches register under the same key "js ", and a command name matches at
            // most one branch, so one script is emitted per click.
            Page.RegisterStartupScript("js ", strScript);
        }
        if (e.CommandName.ToLower().Equals("user"))
        //用户分配

        {
            string strScript = "<script language=javascript>parent.newMain.location.href='UserGroupAssign.aspx?GroupId=" + strGroupID + "';</script>";
            Page.RegisterStartupScript("js ", strScript);
        }

        if (e.CommandName.ToLower().Equals("dataright"))
        //用户群特殊权限分配

        {
            string strScript = "<script language=javascript>parent.newMain.location.href='UserGroupDataRight.aspx?GroupId=" + strGroupID + "';</script>";
            Page.RegisterStartupScript("js ", strScript);
        }
    }

    protected void dlUserGroup_ItemDataBound(object sender, DataListItemEventArgs e)
    {
    }
    protected void ddlBottomOrg_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindData();
    }
}
