/*
 * On first load, fills the page with the signed-in user's course count, plan count, photo and a
 * knowledge-statistics table bound to a repeater. BindData builds SQL filter fragments from the
 * user id and position, and Get0 maps an empty string to "0".
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using LMS.DAL;

public partial class left_new : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }

    private void BindData()
    {
        string userid = SysAccess.UserId;
        // Single quotes are doubled and null becomes empty so the value fits inside a SQL string
        // literal. This count covers the user's applications with AuditID=1 that are not deleted.
        string strExt = "and b.ApplierID ='" + (userid ?? "").Replace("'", "''") + "' and AuditID=1 and b.Deleted=0 ";
        int int1 = ApplyCourseBFL.Instance.GetCourseInfo(strExt).Rows.Count;//背景课程
        // The second count covers the position's courses with State=1 that are not deleted;
        // lblCourse shows the sum of the two counts.
        strExt = " and b.orgid = '" + (SysAccess.Position ?? "").Replace("'", "''") + "' and a.State=1 and a.deleted=0 ";
        int int2 = ApplyCourseBFL.Instance.GetUserOrgCourse(strExt).Rows.Count;//组织下课程

        imgPhoto.ImageUrl = "upload/userphoto/" + SysAccess.UserId + ".jpg";
        lblCourse.Text = (int1 + int2).ToString();
        lblPlan.Text = PlanBFL.Instance.GetPlanOfUser(SysAccess.UserId, SysAccess.Position).Tables[0].Rows.Count.ToString();
        DataTable dt = Knowledge_PBFL.Instance.GetUserStatisticsInfo(userid).Tables[0];
        // If there is no statistics row, one is added with "0" in its first column, so the
        // repeater still renders an item.
        if (dt.Rows.Count == 0)
        {
            DataRow dr = dt.NewRow();
            dr[0] = "0"; dr[0] = "0"; dr[0] = "0";
            dr[0] = "0"; dr[0] = "0"; dr[0] = "0";
            dr[0] = "0";dr[0] = "0";dr[0] = "0";
            dt.Rows.Add(dr);
        }
        repKnowledge.DataSource = dt;
        repKnowledge.DataBind();
    }
    /// <summary>
    /// The empty string becomes "0"; any other value, null included, is returned unchanged.
    /// </summary>
    public string Get0(string str)
    {
        if (str == "")
        {
            return "0";
        }
        else
        {
            return str;
        }
    }
}
