/*
 * Shows one course application, from the "id" query value: the applicant's name and position from
 * AuthorityServiceClient, the reason, the audit state and, only when the application was rejected,
 * the rejection cause. The loaded ApplyCourse is kept in ViewState, so the approve and reject
 * buttons can set AuditID to 1 or 2 on that copy and save it without loading it again.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using LMS.Model;

public partial class Course_lkCourseInfo : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // An expiry of 0 makes the browser fetch the page again instead of reusing a cached copy.
        Response.Expires = 0;
        if (!IsPostBack)
        {
            BindData();
        }
    }
    public void BindData()
    {
        // Without "id" nothing is bound and ViewState["ApplyCourse"] stays empty, and both buttons
        // depend on it being set.
        if (Request.QueryString["id"] != null)
        {
            int ApplyCourseId = int.Parse(Request.QueryString["id"].ToString());
            ApplyCourse ApplyCourse = ApplyCourseBFL.Instance.GetApplyCourse(ApplyCourseId);
            AuthorityServiceClient proxy = new AuthorityServiceClient();
            SMART_Authority.Model.User User = proxy.GetUserById(ApplyCourse.ApplierID);
            // An unknown applicant leaves lblUser as it is in the markup.
            if (User != null)
                this.lblUser.Text = User.UserCName + " " + proxy.GetUserPosition(User.ID);
            // Keeping the object in ViewState requires ApplyCourse to be serializable and sends it
            // to the browser and back on every postback.
            ViewState["ApplyCourse"] = ApplyCourse;
            this.lblYY.Text = ApplyCourse.ApplyCourseAetiology;
            //审核状态
            if (ApplyCourse.AuditID.ToString() == "0")
            {
                this.lblZT.Text = "审核中";
                this.trNYY.Style.Add("display", "none");
            }
            else if (ApplyCourse.AuditID.ToString() == "1")
            {
                this.lblZT.Text = "通过";
                this.trNYY.Style.Add("display", "none");
            }
            else if (ApplyCourse.AuditID.ToString() == "2")
            {
                this.lblZT.Text = "未通过";
                this.trNYY.Style.Add("display", "block");
            }
            this.lblNYY.Text = ApplyCourse.AuditCause;
            // This hides the cause row again for every value except 2, including values outside 0
            // to 2.
            if (ApplyCourse.AuditID.ToString() != "2")
                trNYY.Style.Add("display", "none");
        }
    }
    protected void btnYes_Click(object sender, EventArgs e)
    {
        ApplyCourse ApplyCourse = (ApplyCourse)ViewState["ApplyCourse"];
        // Only AuditID changes; every other field, AuditCause included, is saved as it was loaded.
        ApplyCourse.AuditID = 1;
        ApplyCourseBFL.Instance.UpdateApplyCourse(ApplyCourse);
        Js.InfoArtMsg(this, "审核成功！您同意了该申请！", "succeed");
        // Calls the client function myClose after 2000 ms.
        Js.RegisterStartupScript(this, "window.setTimeout(myClose,2000);");
    }
    protected void btnNo_Click(object sender, EventArgs e)
    {
        ApplyCourse ApplyCourse = (ApplyCourse)ViewState["ApplyCourse"];
        ApplyCourse.AuditID = 2;
        ApplyCourseBFL.Instance.UpdateApplyCourse(ApplyCourse);
        Js.InfoArtMsg(this, "审核成功！您拒绝了该申请！", "succeed");
        Js.RegisterStartupScript(this, "window.setTimeout(myClose,2000);");
    }
}
