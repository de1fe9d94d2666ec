/*
 * Builds an organization tree after a permission check. Root nodes are the organizations of each
 * type returned for pre-type ID "0", and each node is filled recursively with its child
 * organizations. Every node links to Organization.aspx with its ID, opening in the "newMain"
 * frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SMART_Authority.Model;

public partial class Authority_OrganizationLeft : LMS.PageBase
{
    AuthorityServiceClient client = new AuthorityServiceClient();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect with only a URL ends the response, so the tree is never built for
        // users without this right.
        if (!CheckRight("LMSOrgSEE"))
            Response.Redirect("~/Err_NoRight.aspx");
        BindRoot();
    }
    private void BindRoot()
    {
        IList<OrganizationType> iltype = client.GetOrganizationTypeListByPreTypeId("0");
        for (int i = 0; i < iltype.Count; i++)
        {
            IList<Organization> il = client.GetOrganizationListByTypeId(iltype[i].ID);
            for (int j = 0; j < il.Count; j++)
            {
                TreeNode node1;
                node1 = new TreeNode();
                node1.Text = il[j].CName;
                node1.Value = il[j].ID;
                // Root icons come from the type being looped over, so no per-node type lookup is
                // needed.
                node1.ImageUrl = iltype[i].Picture;
                node1.NavigateUrl = "Organization.aspx?ID=" + il[j].ID;
                node1.Target = "newMain";
                TreeView1.Nodes.Add(node1);
                BindSubNode(node1, il[j].ID);
            }
            il = null; 
        }
        iltype = null;
    }

    private void BindSubNode(TreeNode node, string strPreID)
    {

        IList<Organization> il = client.GetOrganizationListByPreId(strPreID);
        OrganizationType otype = new OrganizationType();

        for (int i = 0; i < il.Count; i++)
        {
            TreeNode node1;
            node1 = new TreeNode();
            node1.Text = il[i].CName;
            node1.Value = il[i].ID;
            // Each child carries its own TypeID, so its icon needs a separate lookup.
            otype = client.GetOrgType(il[i].TypeID);                                //组织结构类型
            node1.ImageUrl = otype.Picture;
            node1.NavigateUrl = "Organization.aspx?ID=" + il[i].ID;
            node1.Target = "newMain";
            node.ChildNodes.Add(node1);
            // Recursion stops at organizations with no children, so tree depth follows the data.
            BindSubNode(node1, il[i].ID);
        }
        il = null;
    }
}
