/*
 * Shows a paged knowledge list filtered by a category tree, and a second paged list without a
 * category filter. The ViewState key KnowledgeType picks the source: "1" uses Knowledge_EBFL and
 * any other value uses Knowledge_PBFL. The first load fills the tree's XML data source, and
 * tree_DataBound then selects the first node and binds the first list. Tree clicks, the pagers,
 * search and the radio list all end in BindData or BindData1, which add the saved search condition
 * and switch Panel1 and Panel2. The row handlers turn titles into links to KnowledgeInfo.aspx and
 * replace user ids with display names from the authority service.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using LMS.BFL;
using SMART.Web.Tool;
public partial class Knowledge_KnowledgeList : System.Web.UI.Page
{
    /// <summary>
    /// Used once per data row to look up a user's display name from the id held in that row.
    /// </summary>
    AuthorityServiceClient client = new AuthorityServiceClient();
    str str = new str();
    /// <summary>
    /// Plain field, so each request starts at 1 unless a pager event sets it before binding.
    /// </summary>
    private int pageIndex = 1;
    /// <summary>
    /// Page index for the second list, but BindData1 only passes it to the non-"1" source.
    /// </summary>
    private int pageIndex1 = 1;
    /// <summary>
    /// classIDs appends comma-prefixed leaf ids here and returns the whole accumulated string.
    /// </summary>
    string strClass = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // numfos only chooses the breadcrumb label: 1 and 2 have their own labels, other
            // values leave the markup text unchanged, and no parameter gives the plain label.
            if (Request.QueryString["numfos"] != null)
            {
                if (Request.QueryString["numfos"] == "1")
                {
                    lblnum.Text = "系统首页 > 企业知识";
                }
                else if (Request.QueryString["numfos"] == "2")
                {
                    lblnum.Text = "我的知识库 > 知识库";
                }
            }
            else
            {
                lblnum.Text = "知识库";
            }
            
            //绑定分类树
            string strXML = KnowledgeClass_EBFL.Instance.GetKnowledgeClassXML("");
            // tree_DataBound does the first list bind once the tree has loaded.
            XmlDataSource1.Data = strXML;
            this.ViewState["xmlStr"] = strXML;
            // Every bind and row link reads this key, so it must be set before any bind runs.
            this.ViewState["KnowledgeType"] = "1";
        }
    }
    /// <summary>
    /// 绑定知识列表
    /// </summary>
    private void BindData()
    {
        BindData("");
    }
    private void BindData(string condition)
    {
        int recordCount = 0;
        int pageCount;
        int pageSize = 10;
        // Makes sure a node is selected before its value is read; with no nodes, Nodes[0] throws.
        if (tree.SelectedNode == null)
        {
            tree.Nodes[0].Select();
        }

        // Node values must parse as integers; zero or below means no class filter, which leaves
        // classIds empty.
        int classId = int.Parse(tree.SelectedNode.Value);
        string classIds = string.Empty;
        if (classId > 0)
        {
            // A leaf filters by its own id. A node with children filters by the leaves below it:
            // leaves 3 and 5 give ",3,5", and Remove(0,1) trims that to "3,5". Ids of inner nodes
            // are not included.
            int childNodeCount = tree.SelectedNode.ChildNodes.Count;
            if (childNodeCount == 0)
            {
                //最后一级
                classIds = tree.SelectedNode.Value;
            }
            else
            {
                //多级
                classIds = classIDs(tree.SelectedNode).Remove(0, 1);
            }
        }

        // The search fragment saved by btnSearch_Click is added on every bind, so it stays in
        // force across paging and tree clicks.
        if (this.ViewState["Condition"] != null)
        {
            condition += this.ViewState["Condition"].ToString();
        }

        DataTable kltable = new DataTable();

        if (this.ViewState["KnowledgeType"].ToString()=="1")
        {
            kltable = Knowledge_EBFL.Instance.GetKnowledgeList(classIds, condition, pageSize, pageIndex, out recordCount, out pageCount);
        }
        else
        {
            kltable = Knowledge_PBFL.Instance.GetKnowledgeList(classIds, condition, pageSize, pageIndex, out recordCount, out pageCount);
        }

        gvKnowledge.DataSource = kltable;
        gvKnowledge.DataBind();
        myAspNetPager.RecordCount = recordCount;
        myAspNetPager.PageSize = pageSize;
        myAspNetPager.CurrentPageIndex = pageIndex;
        // The pager footer shows the total number of records.
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";
        panelGrid.Visible = true;
        // BindData shows Panel2 and hides Panel1; BindData1 does the reverse.
        Panel1.Visible = false;
        Panel2.Visible = true;
    }

    //我的知识
    private void BindData1()
    {
        BindData1("");
    }
    private void BindData1(string condition)
    {
        int recordCount = 0;
        int pageCount;
        int pageSize = 10;

        if (this.ViewState["Condition"] != null)
        {
            condition += this.ViewState["Condition"].ToString();
        }

        DataTable kltable = new DataTable();

        if (this.ViewState["KnowledgeType"].ToString() == "1")
        {
            // Source "1" here gets no class filter and uses the first list's pageIndex.
            kltable = Knowledge_EBFL.Instance.GetKnowledgeList("", condition, pageSize, pageIndex, out recordCount, out pageCount);
        }
        else
        {
            // The non-"1" source lists only published rows; the alias k must match the query that
            // Knowledge_PBFL builds.
            condition += " and k.Publish=1";
            kltable = Knowledge_PBFL.Instance.GetKnowledgeList("", condition, pageSize, pageIndex1, out recordCount, out pageCount);
        }

        gvKnowledge_P.DataSource = kltable;
        gvKnowledge_P.DataBind();
        myAspNetPager1.RecordCount = recordCount;
        myAspNetPager1.PageSize = pageSize;
        myAspNetPager1.CurrentPageIndex = pageIndex1;
        myAspNetPager1.CustomInfoHTML = "共 <font color=red>" + myAspNetPager1.RecordCount + "</font> 条记录";
        panelGrid.Visible = true;
        Panel1.Visible = true;
        Panel2.Visible = false;
    }

    /// <summary>
    /// 分页
    /// </summary>
    /// <param name="src"></param>
    /// <param name="e"></param>
    protected void AspNetPager1_PageChanging(Object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        // The new index is stored before rebinding so that BindData fetches that page.
        pageIndex = e.NewPageIndex;
        BindData();
    }

    /// <summary>
    /// 我的知识 分页
    /// </summary>
    /// <param name="src"></param>
    /// <param name="e"></param>
    protected void AspNetPager1_PageChanging1(Object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        pageIndex1 = e.NewPageIndex;
        BindData1();
    }    
    /// <summary>
    /// 搜索
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        string cString = "";

        // The trimmed text goes through Common.ReplaceBadChar first, then its single quotes are
        // doubled below.
        string strForumTitle = Common.ReplaceBadChar(txtFieldValue.Text.Trim());

        if (strForumTitle != "")
        {
            // For example, field Title and text abc give " and Title like '%abc%'".
            cString = " and {0} like '%{1}%'";
            //将'换成''
            string safeForumTitle = strForumTitle.Replace("'", "''");

            //替换参数
            cString = string.Format(cString, ddlFieldName.SelectedValue, safeForumTitle);
        }

        // An empty search box stores "", which clears any earlier filter for later binds.
        this.ViewState["Condition"] = cString;

        if (this.ViewState["KnowledgeType"].ToString() == "1")
        {
            BindData();
        }
        else
        {
            BindData1();
        }
    }
    /// <summary>
    /// 企业知识 gridview 行绑定
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvKnowledge_RowDataBound(Object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The global script variable c keeps the row's old colour so onmouseout can put it
            // back.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#BED4E9'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            //整行都链接
            int KnowledgeID = Convert.ToInt32(gvKnowledge.DataKeys[e.Row.RowIndex].Value);
            // Cell 1's second control is read as the title link; if that control is not a
            // HyperLink, the as-cast gives null and the link is left alone.
            if (e.Row.Cells[1].Controls.Count > 0)
            {
                HyperLink hlkKnowledgeTitle = e.Row.Cells[1].Controls[1] as HyperLink;
                if (hlkKnowledgeTitle != null)
                {
                    // The type parameter tells the detail page which source the id belongs to.
                    hlkKnowledgeTitle.NavigateUrl = string.Format("KnowledgeInfo.aspx?id={0}&type={1}&source=kl", KnowledgeID, this.ViewState["KnowledgeType"].ToString());
                    hlkKnowledgeTitle.Target = "_blank";
                }
            }
            // The row template must contain a txtUserID textbox, which holds the author's id.
            TextBox txtUserid = (TextBox)e.Row.FindControl("txtUserID");

            // This is one service call per row, so a full page of 10 rows makes 10 calls.
            SMART_Authority.Model.User u = client.GetUserById(txtUserid.Text);

            // Cell 3 shows the user's name in place of whatever was bound to it.
            e.Row.Cells[3].Text = u.UserCName;
        }
    }
    /// <summary>
    /// 我的知识 gridview 行绑定
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvKnowledge_RowDataBound1(Object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#BED4E9'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            //整行都链接
            int KnowledgeID = Convert.ToInt32(gvKnowledge_P.DataKeys[e.Row.RowIndex].Value);
            if (e.Row.Cells[1].Controls.Count > 0)
            {
                HyperLink hlkKnowledgeTitle = e.Row.Cells[1].Controls[1] as HyperLink;
                if (hlkKnowledgeTitle != null)
                {
                    hlkKnowledgeTitle.NavigateUrl = string.Format("KnowledgeInfo.aspx?id={0}&type={1}&source=kl", KnowledgeID, this.ViewState["KnowledgeType"].ToString());
                    hlkKnowledgeTitle.Target = "_blank";
                }
            }
            TextBox txtUserid = (TextBox)e.Row.FindControl("txtUserID");

            SMART_Authority.Model.User u = client.GetUserById(txtUserid.Text);

            HyperLink h = (HyperLink)e.Row.FindControl("hlkUserName");
            h.Text = u.UserCName;
            h.Attributes.Add("target", "_blank");
            // The name is URL-encoded so that non-ASCII names survive the query string.
            h.NavigateUrl = String.Format("PersonalInfo.aspx?userid={0}&username={1}", txtUserid.Text, HttpUtility.UrlEncode(u.UserCName));
            h.ToolTip = "点击进入微博";
        }
    }
    /// <summary>
    /// 树加载后绑定列表
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void tree_DataBound(object sender, EventArgs e)
    {
        // The Count check keeps an empty tree from throwing before BindData runs.
        if (tree.SelectedNode == null && tree.Nodes.Count > 0)
        {
            tree.Nodes[0].Select();
        }
        // Runs once the tree is data-bound, which puts the first list on screen at first load.
        BindData();
    }

    protected void tree_SelectedNodeChanged(object sender, EventArgs e)
    {
        BindData();
    }

    /// <summary>
    /// 企业知识 我的知识切换
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void rblStatus_SelectedIndexChanged(object sender, EventArgs e)
    {
        string ktype = rblStatus.SelectedValue;

        this.ViewState["KnowledgeType"] = ktype;

        // "1" shows the tree-filtered list; any other value shows the second list.
        if (ktype=="1")
        {
            BindData();
        }
        else
        {
            BindData1();
        }
    }


    /// <summary>
    /// Recursion reaches only leaves. For a node A with child B (leaves 4 and 6) and leaf 7, the
    /// call returns ",4,6,7", added to whatever strClass already held.
    /// </summary>
    private string classIDs(TreeNode node)
    {
        TreeNodeCollection collection = node.ChildNodes;
        if (node.ChildNodes.Count == 0)
        {
            strClass = strClass + "," + node.Value;
        }
        else
        {
            for (int i = 0; i < collection.Count; i++)
            {
                classIDs(collection[i]);
            }
        }
        return strClass;
    }


}
