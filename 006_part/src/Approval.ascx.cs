/*
 * Shows how many course, plan and license applications are pending, and links to the page where
 * each is reviewed. BindData runs three filtered queries and writes their row counts into labels.
 * It then hides the whole table, or single rows, when a query is empty or the host-set totals are
 * zero. The host sets Course, License, Plan and IDs before the first load. IDs is copied to
 * ViewState, so the link handlers, which run on postbacks, choose their target from the first
 * render's value.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class UserControls_Approval : System.Web.UI.UserControl
{
    /// <summary>
    /// 课程总数
    /// </summary>
    private int course;
    public int Course
    {
        get { return course; }
        set { course = value; }
    }

    /// <summary>
    /// 执照总数
    /// </summary>
    private int license;
    public int License
    {
        get { return license; }
        set { license = value; }
    }

    /// <summary>
    /// 计划总数
    /// </summary>
    private int plan;
    public int Plan
    {
        get { return plan; }
        set { plan = value; }
    }

    private string ids;
    public string IDs
    {
        get { return ids; }
        set { ids = value; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            ViewState["ids"] = ids;
            this.BindData();
        }
    }

    private void BindData()
    {
        //申请课程
        DataTable dtC = LMS.BFL.ApplyCourseBFL.Instance.GetApplyCourseDS(" auditid=0 and Deleted=0 ").Tables[0];
        lblCourse.Text = dtC.Rows.Count + "条未审核";

        //申请计划
        DataTable dtP = LMS.BFL.ApplyPlanBFL.Instance.GetApplyPlanDS(" a.ispass=0 and a.Deleted=0 and b.deleted=0 ").Tables[0];
        lblPlan.Text = dtP.Rows.Count + "条未审核";

        //申请执照
        DataTable dtU = LMS.BFL.ApplyLicenseBFL.Instance.GetApplyLicenseDS(" a.states=0 and b.Deleted=0").Tables[0];
        lblLicense.Text = dtU.Rows.Count + "条未审核";

        //条数总和
        int count = course + license + plan;

        //判断table是否显示
        if (dtC.Rows.Count == 0 && dtP.Rows.Count == 0 && dtU.Rows.Count == 0)
        {
            tab.Style.Add("display", "none");
        }
        else
        {
            tab.Style.Add("display", "block");
            if (count == 0)
            {
                tab.Style.Add("display", "none");
            }
        }

        if (dtC.Rows.Count == 0)
        {
            trCourse.Style.Add("display", "none");
        }
        else
        {
            trCourse.Style.Add("display", "block");
            if (course == 0)
            {
                trCourse.Style.Add("display", "none");
            }
        }

        if (dtP.Rows.Count == 0)
        {
            trPlan.Style.Add("display", "none");
        }
        else
        {
            trPlan.Style.Add("display", "block");
            if (license == 0)
            {
                trPlan.Style.Add("display", "none");
            }
        }

        if (dtU.Rows.Count == 0)
        {
            trLicense.Style.Add("display", "none");
        }
        else
        {
            trLicense.Style.Add("display", "block");
            if (plan == 0)
            {
                trLicense.Style.Add("display", "none");
            }
        }
    }

    protected void lbtCourse_Click(object sender, EventArgs e)
    {
        // IDs "1" goes to the page under Course, while "0" or an absent value goes to the index
        // page with comid 7. Any other value leaves the click without a redirect. The two other
        // link handlers follow the same rule with their own targets.
        if (Convert.ToString(ViewState["ids"]) == "1")
        {
            Response.Redirect("Course/ApprovalCourse.aspx");
        }
        else if (Convert.ToString(ViewState["ids"]) == "0")
        {
            Response.Redirect("index.aspx?comid=7");
        }
        else if (ViewState["ids"] == null)
        {
            Response.Redirect("index.aspx?comid=7");
        }
    }

    protected void lbtLicense_Click(object sender, EventArgs e)
    {
        if (Convert.ToString(ViewState["ids"]) == "1")
        {
            Response.Redirect("Career/ApprovalLicense.aspx");
        }
        else if (Convert.ToString(ViewState["ids"]) == "0")
        {
            Response.Redirect("index.aspx?comid=8");
        }
        else if (ViewState["ids"] == null)
        {
            Response.Redirect("index.aspx?comid=8");
        }
    }

    protected void lbtPlan_Click(object sender, EventArgs e)
    {
        if (Convert.ToString(ViewState["ids"]) == "1")
        {
            Response.Redirect("Plan/ApprovalPlan.aspx");
        }
        else if (Convert.ToString(ViewState["ids"]) == "0")
        {
            Response.Redirect("index.aspx?comid=9");
        }
        else if (ViewState["ids"] == null)
        {
            Response.Redirect("index.aspx?comid=9");
        }
    }
}
