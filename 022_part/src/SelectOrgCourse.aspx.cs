/*
 * Assigns courses to a position in the organization tree. On first load, BindRoot builds the tree
 * from the authority service: organizations of each root type become top nodes, and BindSubNode
 * adds their descendants recursively. Picking a node of the bottom type records it in
 * lblPositionId and fills two lists. The left list holds courses matching the type and name
 * filters, and the right list holds courses already linked to the position. The move buttons only
 * shift items between the lists on the page, and btnSave_Click sends the right-hand list for the
 * position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SMART.Web.Tool;
using SMART;
using SMART_Authority.Model;
/// <summary>
/// 岗位课程设置 Description
/// </summary>
public partial class Course_SelectOrgCourse : LMS.PageBase
{
    private AuthorityServiceClient client = new AuthorityServiceClient();
    private SMART.Web.Tool.str str = new SMART.Web.Tool.str();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            BindRoot();
        }
    }

    private void InitData()
    {
        //课程类别
        IList<LMS.Model.CourseType> ctList = LMS.BFL.CourseTypeBFL.Instance.GetCourseTypeList(" and deleted=0");
        rbtnListCourseType.DataSource = ctList;
        rbtnListCourseType.DataTextField = "name";
        rbtnListCourseType.DataValueField = "typeid";
        rbtnListCourseType.DataBind();
        rbtnListCourseType.Items.Insert(0, new ListItem("全部", ""));
        rbtnListCourseType.Items[0].Selected = true;
    }

    private void BindData()
    {
        if (lblPositionId.Text.Trim() != "")
        {
            // The join keeps only links whose CourseId matches a course returned by GetCourseList,
            // so links to any other course are not shown.
            IList<LMS.Model.CourseToOrg> courseToOrgList = LMS.BFL.CourseToOrgBFL.Instance.GetCourseToOrgList(" and orgid='" + lblPositionId.Text.Replace("'", "''") +"'");
            IList<LMS.Model.Course> allCourseList = LMS.BFL.CourseBFL.Instance.GetCourseList("");
            var query =
                            from cto in courseToOrgList
                            join c in allCourseList on cto.CourseId equals c.CourseID
                            select new { name = c.Name, courseid = c.CourseID };
            lstRightList.DataSource = query;
            lstRightList.DataTextField = "name";
            lstRightList.DataValueField = "courseid";
            lstRightList.DataBind();
        }
    }

    private void BindCourse()
    {
        string strWhere = " and deleted=0 ";
        // The empty value is the all item inserted in InitData, so that choice adds no type
        // filter.
        if (rbtnListCourseType.SelectedValue != "")
        {
            strWhere += " and typeid=" + rbtnListCourseType.SelectedValue;
        }
        if (txtCourseName.Text.Trim() != "")
        {
            // Quotes in the search text are doubled before it goes into the like pattern, so a'b
            // becomes a''b in the literal.
            strWhere += " and name like '%" + txtCourseName.Text.Trim().Replace("'", "''") + "%'";
        }
        IList<LMS.Model.Course> courseList = LMS.BFL.CourseBFL.Instance.GetCourseList(strWhere);
        lstLeftList.DataSource = courseList;
        lstLeftList.DataTextField = "name";
        lstLeftList.DataValueField = "courseid";
        lstLeftList.DataBind();
    }

    private void BindRoot()
    {
        // Types whose pre-type is 0 are the roots, and their organizations become the top-level
        // tree nodes.
        IList<OrganizationType> typeList = client.GetOrganizationTypeListByPreTypeId("0");
        for (int i = 0; i < typeList.Count; i++)
        {
            IList<Organization> orgList = client.GetOrganizationListByTypeId(typeList[i].ID);
            for (int j = 0; j < orgList.Count; j++)
            {
                TreeNode tn = new TreeNode();
                tn.Text = orgList[j].CName;
                tn.Value = orgList[j].ID;
                TreeView1.Nodes.Add(tn);
                BindSubNode(tn, orgList[j].ID);
            }
            orgList = null;
        }
        typeList = null;
    }
    private void BindSubNode(TreeNode node, string strPreID)
    {
        OrganizationType BottomID = client.GetBottomNode();
        IList<Organization> orgList = client.GetOrganizationListByPreId(strPreID);
        for (int i = 0; i < orgList.Count; i++)
        {
            TreeNode tn = new TreeNode();
            tn.Text = orgList[i].CName;
            tn.Value = orgList[i].ID;
            // Nodes of the bottom organization type, the only ones ReturnValue accepts as
            // positions, are shown in green.
            if (BottomID.ID == orgList[i].TypeID)
            {
                tn.Text = "<font color='Green'>" + tn.Text + "</font>";
            }
            node.ChildNodes.Add(tn);
            // Recursion stops at an organization for which GetOrganizationListByPreId returns an
            // empty list.
            BindSubNode(tn, orgList[i].ID);
        }
        orgList = null;
    }

    protected void TreeView1_SelectedNodeChanged(object sender, EventArgs e)
    {
        ReturnValue();
    }

    private void ReturnValue()
    {
        StringBuilder sb = new StringBuilder("");
        TreeNode tn = TreeView1.SelectedNode;
        Organization org = client.GetOrganization(tn.Value);
        OrganizationType BottomID = client.GetBottomNode();
        // A node not of the bottom type is refused with a message, and the course tables are left
        // as they were.
        if (BottomID.ID != org.TypeID)
        {
            Js.InfoArtMsg(this, "请选择岗位!");
            return;
        }
        string strOrgList = "";
        string strOrgListValue = "";
        // ReadParent walks up to the root, so for Root > Dept > Post strOrgList ends as
        // Root-Dept-Post- and the trailing dash is trimmed below. The names are node texts,
        // including any font markup added by BindSubNode.
        ReadParent(tn, ref strOrgList, ref strOrgListValue);
        lblPositionId.Text = tn.Value;
        lblPosition.Text = strOrgList.TrimEnd('-');
        // The type list is rebound before BindCourse, so its filter starts at all for each newly
        // picked position.
        InitData();
        BindCourse();
        BindData();
        tableCourse.Visible = true;
    }

    private void ReadParent(TreeNode tn, ref string strOrgList, ref string strOrgListValue)
    {
        Organization org = client.GetOrganization(tn.Value);
        strOrgList = tn.Text + "-" + strOrgList;
        strOrgListValue = tn.Value + "|" + org.TypeID + "-" + strOrgListValue;
        if (tn.Parent != null)
        {
            ReadParent(tn.Parent, ref strOrgList, ref strOrgListValue);
        }
    }

    protected void btnToRight_Click(object sender, EventArgs e)
    {
        for (int i = 0; i < lstLeftList.Items.Count; i++)
        {
            // Items already on the right stay on the left. Removing at i shifts the next item into
            // slot i, so i-- makes the loop check it: with A and B selected, A moves at i=0, i
            // goes back to 0, and B is examined next.
            if (lstLeftList.Items[i].Selected && !CheckItem(lstLeftList.Items[i], lstRightList))
            {
                lstRightList.Items.Add(lstLeftList.Items[i]);
                lstLeftList.Items.RemoveAt(i);
                i--;
            }
        }
    }

    protected void btnToLeft_Click(object sender, EventArgs e)
    {
        for (int i = 0; i < lstRightList.Items.Count; i++)
        {
            if (lstRightList.Items[i].Selected)
            {
                // An item already on the left is only dropped from the right instead of being
                // added twice.
                if (!CheckItem(lstRightList.Items[i], lstLeftList))
                {
                    lstLeftList.Items.Add(lstRightList.Items[i]);
                    lstRightList.Items.RemoveAt(i);
                    i--;
                }
                else
                {
                    lstRightList.Items.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    private bool CheckItem(ListItem i, ListControl lst)
    {
        foreach (ListItem j in lst.Items)
        {
            // Items match by Value, which is the course id, not by their text.
            if (j.Value == i.Value)
                return true;
        }
        return false;
    }

    protected void btnToLeftAll_Click(object sender, EventArgs e)
    {
        for (int i = 0; i < lstRightList.Items.Count; i++)
        {
            if (!CheckItem(lstRightList.Items[i], lstLeftList))
            {
                lstLeftList.Items.Add(lstRightList.Items[i]);
                lstRightList.Items.RemoveAt(i);
                i--;
            }
            else
            {
                lstRightList.Items.RemoveAt(i);
                i--;
            }
        }
    }

    protected void btnToRightAll_Click(object sender, EventArgs e)
    {
        for (int i = 0; i < lstLeftList.Items.Count; i++)
        {
            // Unlike btnToLeftAll, items already on the right stay where they are in the left
            // list.
            if (!CheckItem(lstLeftList.Items[i], lstRightList))
            {
                lstRightList.Items.Add(lstLeftList.Items[i]);
                lstLeftList.Items.RemoveAt(i);
                i--;
            }
        }
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        if (lblPositionId.Text == "")
        {
            Js.InfoArtMsg(this, "请先选择组织！");
            return;
        }
        // Each link gets a new Guid id, and the course ids come from the right list's item values.
        IList<LMS.Model.CourseToOrg> ctoList = new List<LMS.Model.CourseToOrg>();
        for (int i=0;i<lstRightList.Items.Count;i++)
        {
            LMS.Model.CourseToOrg cto = new LMS.Model.CourseToOrg();
            cto.Id = Guid.NewGuid().ToString();
            cto.CourseId = int.Parse(lstRightList.Items[i].Value);
            cto.OrgId = lblPositionId.Text.Trim();
            ctoList.Add(cto);
        }
        try
        {
            // The position id is passed with the list; an exception from the call shows a failure
            // message instead of success.
            LMS.BFL.CourseToOrgBFL.Instance.AddCourseToOrg(ctoList, lblPositionId.Text);
            Js.InfoArtMsg(this, "保存成功！", "succeed");
        }
        catch
        {
            Js.InfoArtMsg(this, "保存失败！");
        }
    }
    protected void rbtnListCourseType_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindCourse();
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        BindCourse();
    }
}
