/*
 * Lists knowledge items in two paged grids. The personal grid (gvKnowledge_P with myAspNetPager1)
 * shows one user's items, and that user comes from the "userid" query value. The category grid
 * (gvKnowledge with myAspNetPager) shows items under the node selected in the tree. Each bind
 * method shows its own panel and hides the other, so only one grid is in view at a time. A saved
 * search condition in ViewState is added to every query. While rows bind, each author id is looked
 * up through the authority service client to show a display name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LMS.BFL;
using LMS.BSL;
using System.Data;

public partial class PersonalKnowledgeList :LMS.PageBase
{
    /// <summary>
    /// Service client used once per bound grid row to turn a stored user id into a display name.
    /// </summary>
    AuthorityServiceClient client = new AuthorityServiceClient();
    SMART.Web.Tool.str str = new SMART.Web.Tool.str();
    /// <summary>
    /// Page indexes start at 1 on every request because the page object is rebuilt; the pager
    /// events set them before rebinding.
    /// </summary>
    private int pageIndex = 1;
    private int pageIndex1 = 1;
    /// <summary>
    /// Owner of the listed items, read from the query string on every request, including postbacks.
    /// </summary>
    private string userID;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["userid"] != null)
        {
            userID = Request["userid"].ToString();
        }
        // Only the first request binds the personal list; on later requests the pager, search and
        // tree events do the binding.
        if (!IsPostBack)
        {
            BindData1();
        }
    }

    private void BindData()
    {
        BindData("");
    }

    /// <summary>
    /// Binds the category grid for the selected tree node and shows Panel2, hiding the personal
    /// list.
    /// </summary>
    private void BindData(string condition)
    {
        int rowcount = 0;
        int rowsum = 0;
        int pagesize = 10;
        // Falls back to the first root node, so the tree must have at least one node by this
        // point.
        if (tree.SelectedNode == null)
        {
            tree.Nodes[0].Select();
        }
        int classID = int.Parse(tree.SelectedNode.Value);
        string classIDList = string.Empty;
        // A node value of 0 or less leaves classIDList empty, so no category ids are passed to the
        // query.
        if (classID > 0)
        {
            int chil = tree.SelectedNode.ChildNodes.Count;
            if (chil == 0)
            {
                classIDList = tree.SelectedNode.Value;
            }
            else
            {
                // For a node with children, only leaf values are collected, and each carries a
                // leading comma that is stripped here. For example, leaves 3 and 5 give ",3,5",
                // which becomes "3,5".
                classIDList = classIDs(tree.SelectedNode).Remove(0, 1);
            }
        }

        if (ViewState["Condition"] != null)
        {
            condition += ViewState["Condition"].ToString();
        }

        DataTable dt = new DataTable();
        // The data source depends on ViewState["KnowledgeType"]: "1" reads through Knowledge_EBFL
        // and any other value through Knowledge_PBFL. The key must already be set, or ToString
        // throws.
        if (ViewState["KnowledgeType"].ToString() == "1")
        {
            dt = LMS.BFL.Knowledge_EBFL.Instance.GetKnowledgeList(classIDList, condition, pagesize, pageIndex, ref rowcount, ref rowsum);
        }
        else
        {
            dt = LMS.BFL.Knowledge_PBFL.Instance.GetKnowledgeList(classIDList, condition, pagesize, pageIndex, ref rowcount, ref rowsum);
        }
        this.gvKnowledge.DataSource = dt;
        this.gvKnowledge.DataBind();

        this.myAspNetPager.RecordCount = rowcount;
        this.myAspNetPager.PageSize = pagesize;
        this.myAspNetPager.CurrentPageIndex = pageIndex;
        this.myAspNetPager.CustomInfoHTML = "共 <font color=red>" + this.myAspNetPager.RecordCount + "</font> 条记录";

        this.panelGrid.Visible = true;
        Panel1.Visible = false;
        Panel2.Visible = true;
    }

    private void BindData1()
    {
        BindData1("");
    }

    /// <summary>
    /// Binds the personal list for userID and shows Panel1, hiding the category grid.
    /// </summary>
    private void BindData1(string condition)
    {
        int rowcount = 0;
        int rowsum = 0;
        int pagesize = 10;
        if (ViewState["Condition"] != null)
        {
            condition += ViewState["Condition"].ToString();
        }

        DataTable dt = new DataTable();
        // Anyone other than the owner sees only published items (Publish=1).
        if (userID != this.SysAccess.UserId)
        {
            condition += " and k.Publish=1";
        }
        // Single quotes are doubled inside the SQL literal, so a user id of O'Neil becomes
        // 'O''Neil'. A missing userid becomes an empty string.
        condition += string.Format(" and k.UserID='{0}'", (userID ?? "").Replace("'", "''"));
        dt = LMS.BFL.Knowledge_PBFL.Instance.GetKnowledgeList("", condition, pagesize, pageIndex1, ref rowcount, ref rowsum);
        this.gvKnowledge_P.DataSource = dt;
        this.gvKnowledge_P.DataBind();

        this.myAspNetPager1.RecordCount = rowcount;
        this.myAspNetPager1.PageSize = pagesize;
        this.myAspNetPager1.CurrentPageIndex = pageIndex1;
        string str = string.Format("&nbsp;&nbsp;记录数: {0}", rowcount);
        this.myAspNetPager1.CustomInfoHTML = "共 <font color=red>" + this.myAspNetPager1.RecordCount + "</font> 条记录";

        this.panelGrid.Visible = true;
        Panel1.Visible = true;
        Panel2.Visible = false;
    }
    protected void AspNetPager1_PageChanging(Object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        pageIndex = e.NewPageIndex;
        BindData();
    }
    protected void AspNetPager1_PageChanging1(Object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        pageIndex1 = e.NewPageIndex;
        BindData1();
    }
    /// <summary>
    /// Builds a LIKE filter on the chosen column, saves it in ViewState so paging keeps it, and
    /// rebinds the personal list. An empty search box saves an empty condition, which clears any
    /// earlier filter.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        string condition = "";

        string fieldvalue = Common.ReplaceBadChar(txtFieldValue.Text.Trim());
        if (fieldvalue != "")
        {
            condition = " and {0} like '%{1}%'";

            // Quotes are doubled after ReplaceBadChar has run, so the value stays inside the
            // quoted LIKE pattern.
            string fieldvalueForSQL = fieldvalue.Replace("'", "''");
            condition = string.Format(condition, ddlFieldName.SelectedValue, fieldvalueForSQL);
        }

        this.ViewState["Condition"] = condition;
        BindData1();
    }

    protected void gvKnowledge_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The client-side handler saves the row's current background in the variable c and
            // highlights the row; onmouseout restores that saved colour.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#BED4E9'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            int id = Convert.ToInt32(gvKnowledge.DataKeys[e.Row.RowIndex].Value);
            if (e.Row.Cells[1].Controls.Count > 0)
            {
                // The link is taken as the second control in the cell; if the cast fails, the link
                // is left untouched.
                HyperLink hl = e.Row.Cells[1].Controls[1] as HyperLink;
                if (hl != null)
                {
                    hl.NavigateUrl = string.Format("KnowledgeInfo.aspx?id={0}&type={1}&source=kl", id, ViewState["KnowledgeType"].ToString());
                    hl.Target = "_blank";
                }
            }
            TextBox itemuserid = (TextBox)e.Row.FindControl("txtUserID");
            // The author id sits in a hidden text box in the row; its display name overwrites the
            // text of cell 3.
            SMART_Authority.Model.User user = client.GetUserById(itemuserid.Text);
            e.Row.Cells[3].Text = user.UserCName;
        }
    }


    protected void gvKnowledge_RowDataBound1(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#BED4E9'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            int id = Convert.ToInt32(gvKnowledge_P.DataKeys[e.Row.RowIndex].Value);
            if (e.Row.Cells[1].Controls.Count > 0)
            {
                HyperLink hl = e.Row.Cells[1].Controls[1] as HyperLink;
                if (hl != null)
                {
                    // Items in the personal list always link with type 2, whatever ViewState
                    // holds.
                    hl.NavigateUrl = string.Format("KnowledgeInfo.aspx?id={0}&type={1}&source=kl", id, 2);
                }
            }
            TextBox itemuserid = (TextBox)e.Row.FindControl("txtUserID");
            SMART_Authority.Model.User user = client.GetUserById(itemuserid.Text);
            Label itemusername = (Label)e.Row.FindControl("lblUserName");
            itemusername.Text = user.UserCName;
        }
    }

    /// <summary>
    /// After the tree binds, the first root is selected if nothing is, and then the category grid
    /// is bound.
    /// </summary>
    protected void tree_DataBound(object sender, EventArgs e)
    {
        if (tree.SelectedNode == null)
        {
            if (tree.Nodes.Count > 0)
            {
                tree.Nodes[0].Select();
            }
        }
        BindData();

    }
    protected void tree_SelectedNodeChanged(object sender, EventArgs e)
    {
        BindData();
    }

    string strClass = "";
    /// <summary>
    /// Walks the subtree depth-first and appends ",value" to strClass for each leaf only; inner
    /// nodes add nothing. Results build up in the field rather than in a local variable.
    /// </summary>
    private string classIDs(TreeNode node)
    {
        TreeNodeCollection trc = node.ChildNodes;
        if (node.ChildNodes.Count == 0)
        {
            strClass = strClass + "," + node.Value;
        }
        else
        {
            for (int i = 0; i < trc.Count; i++)
            {
                classIDs(trc[i]);
            }
        }
        return strClass;
    }

}
