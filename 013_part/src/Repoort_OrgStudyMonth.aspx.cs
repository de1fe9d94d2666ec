/*
 * Builds a monthly study-time table for one organization's users in a chosen year. On first load
 * InitData fills the organization tree and year list, and then BindData runs, since it reads both
 * selections; the search button reruns BindData. BindData collects the organization's active,
 * undeleted users and gets per-month total time from LearnTimeBFL. It then adds user count,
 * participant count, participation rate and average time to each month row.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SMART_Authority.Model;
using LMS.BFL;


/// <summary>
/// Repoort_OrgStudyMonth 
/// 用户的年统计，按部门
/// </summary>

public partial class Repoort_OrgStudyMonth : System.Web.UI.Page
{
    private AuthorityServiceClient client = new AuthorityServiceClient();
   
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Request.QueryString["numfos"] != null && Request.QueryString["numfos"] != null)
            {
                if (Request.QueryString["numfos"] == "1")
                {
                    lblnum.Text = "学习管理 > 学习过程管理 > 按部门";
                }
                else if (Request.QueryString["numfos"] == "2")
                {
                    lblnum.Text = "报表管理 > 统计报表 > 学习学时月报表";
                }
            }
            InitData();
            BindData();
        }
    }
    //按组织机构 统计
    private void BindData()
    {
        Organization dept = client.GetOrganization(ddlTree.SelectedValue);
        IList<User> user = client.GetUserInPosition(dept.TypeID, dept.ID);
        IList<User> lstUser = user.Where(u => u.IsActive == true && u.DeleteFlag == false).ToList();
        StringBuilder str = new StringBuilder();
        //获得符合条件的用户id
        for (int i = 0; i < lstUser.Count; i++)
        {
           str.Append("'" + lstUser[i].ID + "',");
        }
        // Ids are joined as quoted, comma-separated text such as 'u1','u2', and the trailing comma
        // is trimmed. An empty result means there are no users, so BindData stops before the
        // per-month divisions by user count.
        string Id = str.ToString().TrimEnd(',');
        if (Id.Length == 0)
        {
            Js.InfoMsg(this, "您选择的机构下不存在用户，无法统计！");
            return;
        }
     
        // Each returned row is read for its month in yue and its total time in sumtime.
        DataTable dt = LearnTimeBFL.Instance.GetOrgStudyMonth(ddlYear.SelectedValue,Id);//返回 月份 学习时长 总部 
        dt.Columns.Add("UserNum");
        dt.Columns.Add("JoinNum");
        dt.Columns.Add("Join");
        dt.Columns.Add("AvgTime");
        DataTable dttemp=new DataTable();
       
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            dt.Rows[i]["UserNum"] = lstUser.Count;//用户总数
            string yue = dt.Rows[i]["yue"].ToString();

            // Participants are counted per month as the rows returned for that year, month and
            // user list.
            dttemp = LearnTimeBFL.Instance.GetOrgStudyMonthUser(ddlYear.SelectedValue, yue, Id);//获得所有发生学时的用户名
            dt.Rows[i]["JoinNum"] = dttemp.Rows.Count;//发生学习的数量统计
            // With 40 users, 10 of whom studied that month, Join is 25.00, and a sumtime of 1200
            // gives AvgTime 30. Both figures divide by all users, not just participants.
            dt.Rows[i]["Join"] = ((double.Parse(dt.Rows[i]["JoinNum"].ToString()) / double.Parse(dt.Rows[i]["UserNum"].ToString()))*100).ToString("0.00");
            dt.Rows[i]["AvgTime"] = ((double.Parse(dt.Rows[i]["sumtime"].ToString()) / double.Parse(dt.Rows[i]["UserNum"].ToString()))).ToString("0");
   
        }
        gvOrg.DataSource = dt;
        gvOrg.DataBind();
    }


    private void InitData()
    {
        IList<Organization> lstOrganization;
        // The organization list is cached under C_GetOrganizationList for 300 seconds with
        // absolute expiry.
        if (Cache["C_GetOrganizationList"] == null)
        {
            lstOrganization = client.GetOrganizationList();

            Cache.Insert("C_GetOrganizationList", lstOrganization, null, DateTime.Now.AddSeconds(300), TimeSpan.Zero);
        }
        else
        {
            lstOrganization = (IList<Organization>)Cache["C_GetOrganizationList"];
        }
        DataSet dsOrge = Common.ConvertToDataSet(lstOrganization);
        Common.BindDropDownList(ddlTree, dsOrge, "0", "id", "preid", "cname", -1, "");

        // Years 2010 through 2029 are listed and the current year is selected.
        for (int i = 2010; i < 2030; i++)
        {
            ddlYear.Items.Add(i.ToString());
        }
        ddlYear.SelectedValue = DateTime.Now.Year.ToString();
    }

    protected void gvOrg_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        
    }

  

    protected void gvOrg_RowDataBound(object sender, GridViewRowEventArgs e)
    {
      
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        BindData();
    }
}
