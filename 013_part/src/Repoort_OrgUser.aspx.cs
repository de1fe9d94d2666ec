/*
 * Shows organization statistics. It counts all and active users, fills ddlTree with the
 * organization type hierarchy indented by depth, and binds the organizations of the selected type
 * into gvOrg. Each row gets its own total and active user counts, plus a bar comparing its active
 * users with the page-wide active count. Changing the type or the pager rebinds the grid.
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
using System.Collections.Generic;
using SMART_Authority.Model;

public partial class Repoort_OrgUser : System.Web.UI.Page
{
    AuthorityServiceClient client = new AuthorityServiceClient();
    private int pageIndex = 1;
    #region 页面载入
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Request.QueryString["id"] != null)
            {
                // The id query value only selects the breadcrumb text: "1" for reports, "2" for
                // organization management.
                if (Request.QueryString["id"] == "1")
                {
                    lblnum.Text = "报表管理 &gt; 统计报表";

                }
                else if (Request.QueryString["id"] == "2")
                {
                    lblnum.Text = "用户及权限管理 > 组织机构管理";

                }
            }
            // Active users are those with DeleteFlag false and IsActive true. The same rule is
            // used per row in gvOrg_RowDataBound.
            IList<User> user = client.GetUserByCondition("");
            lblAllUser.Text = user.Count.ToString();
            lblActiveUser.Text = user.Where(x => x.DeleteFlag == false && x.IsActive == true).Count().ToString();

            // The type list must be filled first, because BindData reads ddlTree.SelectedValue.
            BindRootOrganizationType();
            BindData();
        }
    }
    #endregion

    #region 绑定数据
    private void BindData()
    {
        IList<Organization> orgList = client.GetOrganizationListByTypeId(ddlTree.SelectedValue);
        gvOrg.DataSource = orgList;
        gvOrg.DataBind();
    }
    #endregion

    #region 绑定组织类型
    private void BindRootOrganizationType()
    {
        // "0" is passed as the parent type id to fetch the root types.
        IList<OrganizationType> iListOrgType = client.GetOrganizationTypeListByPreTypeId("0");

        for (int i = 0; i < iListOrgType.Count; i++)
        {
            //当为父节点的时候增加子节点
            ddlTree.Items.Add(new ListItem(iListOrgType[i].CName, iListOrgType[i].ID));
            // Each root is followed directly by its whole subtree, so the list reads as a
            // depth-first tree.
            BindSubOrganizationType(ddlTree, iListOrgType[i].ID, 1);
        }
        iListOrgType = null;
    }

    private void BindSubOrganizationType(ListControl dll, string strPreTypeID, int intLength)
    {
        IList<OrganizationType> iListOrgType = client.GetOrganizationTypeListByPreTypeId(strPreTypeID);

        for (int i = 0; i < iListOrgType.Count; i++)
        {
            //当为父节点的时候增加子节点
            dll.Items.Add(new ListItem(SpaceLength(intLength) + iListOrgType[i].CName, iListOrgType[i].ID));
            // Each level adds one more full-width space of indent; for example, a grandchild of a
            // root gets two.
            BindSubOrganizationType(dll, iListOrgType[i].ID, intLength + 1);
        }
        iListOrgType = null;
    }

    /// <summary>
    /// Returns i full-width spaces; 0 or less gives an empty string.
    /// </summary>
    private string SpaceLength(int i)
    {
        string str = "";
        for (int j = 0; j < i; j++)
        {
            str = str + "　";
        }
        return str;
    }
    #endregion

    protected void btnSearch_Click(object sender, EventArgs e)
    {

    }

    protected void gvOrg_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        
    }

    protected void gvOrg_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            Label lblUserId = (Label)e.Row.FindControl("lblUserId");
            Label lblOrgTypeID = (Label)e.Row.FindControl("lblOrgTypeID");
            Label lblTotalUser = (Label)e.Row.FindControl("lblTotalUser");
            Label lblAUser = (Label)e.Row.FindControl("lblAUser");
            Label lblOrgId=(Label)e.Row.FindControl("lblOrgId");
            Label lblProgress=(Label)e.Row.FindControl("lblProgress");
            // The organization type id and organization id come from hidden labels in the row.
            IList<User> user = client.GetUserInPosition(lblOrgTypeID.Text, lblOrgId.Text);
            
            lblTotalUser.Text = user.Count.ToString();
            lblAUser.Text = user.Where(x => x.DeleteFlag == false && x.IsActive == true).Count().ToString();
            // The page-wide active count is the denominator and the row's active count the
            // numerator, so lblActiveUser must already be set.
            lblProgress.Text = GetProgress(lblActiveUser.Text, lblAUser.Text);
        }
    }
    public string GetProgress(string strStandardTime, string strTotalTime)
    {
        string retValute = "";

        // A denominator of "0" returns the numerator text alone.
        if (strStandardTime == "0")
        {
            if (strTotalTime == "") strTotalTime = "0";
            retValute = strTotalTime + "";
        }
        else
        {
            //学习时长为空的话置“0”
            if (strTotalTime == "") strTotalTime = "0";
            // For example, 25 of 50 gives 0.5: 5 green marks, 5 white marks and "50%". The bar is
            // truncated to tenths, but the percentage is printed untruncated.
            double progress = double.Parse(strTotalTime) / double.Parse(strStandardTime);
            // Any ratio above 1 is shown as a full bar at 100%.
            if (progress > 1)
            {
                retValute = "<font color='green'><b>||||||||||</b>100%</font>";
            }
            else
            {
                //把百分比分为十份，转换为整数
                int progress_int = (int)(progress * 10);

                for (int i = 0; i < progress_int; i++)
                {
                    retValute += "<font color='green'><b>|</b></font>";
                }
                for (int i = 0; i < 10 - progress_int; i++)
                {
                    retValute += "<font color='white'><b>|</b></font>";
                }
                retValute = retValute + (progress * 100).ToString() + "%";
            }
        }
        return retValute;
    }

    protected void AspNetPager1_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        // A page change rebinds the grid for the currently selected type.
        pageIndex = e.NewPageIndex;
        BindData();
    }


    /// <summary>
    /// 显示下拉菜单选中的信息
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ddlTree_SelectedIndexChanged(object sender, EventArgs e)
    {
        // A new type selection rebinds the organizations for that type.
        BindData();
    }
}
