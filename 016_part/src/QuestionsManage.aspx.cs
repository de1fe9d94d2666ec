/*
 * Lists the questions of the user named by the numeric userid query parameter. The list is
 * filtered by the selected class-tree node and by a search or finished/unfinished choice kept in
 * ViewState. When the class tree binds, it selects its first node and calls BindData, which adds
 * the user filter and asks QuestionsBFL for one page of ten rows. Without a valid userid, the
 * appended " and 1=0" makes the list empty. Each row's user name comes from the authority service.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class Knowledge_PersonalQuestionsList : LMS.PageBase
{
    AuthorityServiceClient client = new AuthorityServiceClient();
    SMART.Web.Tool.str str = new SMART.Web.Tool.str();
    int pageIndex = 1;
    string strClass = "";
    /// <summary>
    /// Stays null unless the userid parameter parses as an int; storing the parsed value's ToString
    /// leaves only digits and an optional minus sign for the SQL tail.
    /// </summary>
    string userID;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["userid"] != null)
        {
            int parsedUserID;
            if (int.TryParse(Request["userid"].ToString(), out parsedUserID))
                userID = parsedUserID.ToString();
        }
        if (!IsPostBack)
        {
            string strXml = LMS.BFL.KnowledgeClass_EBFL.Instance.GetKnowledgeClassXML("");
            XmlDataSource1.Data = strXml;
            // The class XML is loaded only on the first request, with a copy kept in ViewState
            // under xmlStr.
            ViewState["xmlStr"] = strXml;
        }
    }

    private void BindData()
    {
        BindData("");
    }

    private void BindData(string condition)
    {
        int totalRowCount, pageCount;

        int pageSize = 10;
        // tree.SelectedNode must be set and numeric; tree_DataBound selects the first node for
        // this.
        int levelValue = int.Parse(tree.SelectedNode.Value);
        string classIDlist = String.Empty;
        if (levelValue > 0)
        {
            int count = tree.SelectedNode.ChildNodes.Count;
            if (count == 0)
            {
                classIDlist = tree.SelectedNode.Value;
            }
            else
            {

                // Strips the leading comma from classIDs, e.g. ",3,5" becomes "3,5".
                classIDlist = classIDs(tree.SelectedNode).Remove(0, 1);
            }
        }
        if (ViewState["Condition"] != null)
            condition += ViewState["Condition"].ToString();
        // Example: userid=12 appends " and q.UserID=12", while a missing or non-numeric userid
        // appends " and 1=0", which matches no row.
        if (userID != null)
            condition += " and q.UserID=" + userID;
        else
            condition += " and 1=0";
        // Returns only page pageIndex at 10 rows per page, with the total row and page counts
        // through the out parameters.
        DataTable dt = LMS.BFL.QuestionsBFL.Instance.GetQuestionsList(classIDlist,condition,pageSize,pageIndex,out totalRowCount, out pageCount);
        gvQuestion.DataSource = dt;
        gvQuestion.DataBind();
        myAspNetPager.RecordCount = totalRowCount;
        myAspNetPager.PageSize = pageSize;
        myAspNetPager.CurrentPageIndex = pageIndex;
        myAspNetPager.CustomInfoHTML = "共 <font color=red>" + myAspNetPager.RecordCount + "</font> 条记录";

        panelGrid.Visible = true;
 
        ViewState["isEditing"] = false;
        ViewState["isAdd"] = false;

    }

    protected void AspNetPager1_PageChanging(Object src, Wuqi.Webdiyer.PageChangingEventArgs e)
    {
        // The new page number is stored before rebinding so that BindData fetches that page.
        pageIndex = e.NewPageIndex;
        BindData();
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        string strCondition = "";
        string txt = Common.ReplaceBadChar(txtFieldValue.Text.Trim());
        if (txt != "")
        {
            strCondition = " and {0} like '%{1}%'";
            string strTemp = txt.Replace("'", "''");
            strCondition = string.Format(strCondition, QuoteFieldName(ddlFieldName.SelectedValue), strTemp);
        }
        // The search condition replaces whatever rblStatus stored, so a search drops the
        // finished/unfinished filter.
        ViewState["Condition"] = strCondition;
        BindData();
    }

    /// <summary>
    /// Wraps each dot-separated part in backticks and doubles any backtick inside, e.g. "q.Title"
    /// becomes "`q`.`Title`".
    /// </summary>
    private static string QuoteFieldName(string fieldName)
    {
        string[] parts = fieldName.Split('.');
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i] = "`" + parts[i].Replace("`", "``") + "`";
        }
        return string.Join(".", parts);
    }

    protected void gvQuestion_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#BED4E9'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            int id = Convert.ToInt32(gvQuestion.DataKeys[e.Row.RowIndex].Value);
            // The confirm prompt is added only when both of the last two cells hold controls and
            // both first controls are LinkButtons; the edit link gets no handler.
            if (e.Row.Cells[e.Row.Cells.Count - 1].Controls.Count > 0 && e.Row.Cells[e.Row.Cells.Count - 2].Controls.Count > 0)
            {
                LinkButton lbtnDel = e.Row.Cells[e.Row.Cells.Count - 1].Controls[0] as LinkButton;
                LinkButton lbtnEdit = e.Row.Cells[e.Row.Cells.Count - 2].Controls[0] as LinkButton;
                Literal li = e.Row.Cells[0].Controls[1] as Literal;
                if (lbtnDel != null && lbtnEdit != null)
                { 
                    lbtnDel.Attributes.Add("onclick", "return confirm('您确定要删除吗？');");
                }
            }
            // Makes one authority-service call per data row to fill lblUserName from the row's
            // txtUserID value.
            TextBox txtUserID = (TextBox)e.Row.FindControl("txtUserID");
            SMART_Authority.Model.User user = client.GetUserById(txtUserID.Text);
            Label lbl = (Label)e.Row.FindControl("lblUserName");
            lbl.Text = user.UserCName;
        }
        
    }

    protected void tree_DataBound(object sender, EventArgs e)
    {
        if (tree.SelectedNode == null && tree.Nodes.Count > 0)
        {
            tree.Nodes[0].Select();
        }
        BindData();
    }

    protected void tree_SelectedNodeChanged(object sender, EventArgs e)
    {
        BindData();
    }

    protected void rblStatus_SelectedIndexChanged(object sender, EventArgs e)
    {
        string strRadio = rblStatus.SelectedValue;
        string strWhere = string.Empty;
        // "End" and "NotEnd" filter on q.IsEnd, and "All" clears the filter; each choice replaces
        // any stored search condition.
        switch (strRadio)
        {
            case "End":
                strWhere = " and q.IsEnd = 1";
                ViewState["Condition"] = strWhere;
                BindData();
                break;
            case "NotEnd":
                strWhere = " and q.IsEnd = 0";
                ViewState["Condition"] = strWhere;
                BindData();
                break;
            case "All":
                ViewState["Condition"] = "";
                BindData();
                break;
        }
    }

    /// <summary>
    /// Walks the tree recursively and appends every leaf below node to strClass. Example: a node
    /// with child A (leaves 3 and 5) and leaf 7 yields ",3,5,7".
    /// </summary>
    private string classIDs(TreeNode node)//迭代函数
    {

        TreeNodeCollection nodes = node.ChildNodes;
        if (node.ChildNodes.Count == 0) //判断子节点总数是否为0，即是否存在子节点
        {
            this.strClass += "," + node.Value;

        }
        else
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                classIDs(nodes[i]);
            }
        }
        return strClass;
    }

    protected void btnQuestionCenter_Click(object sender, EventArgs e)
    {
        // Leaves this list for QuestionIntro.aspx.
        Response.Redirect("QuestionIntro.aspx");
    }
}
