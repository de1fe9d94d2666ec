/*
 * Records the current user's application to the course plan named by the "planid" query value. The
 * Yes button builds an ApplyCourse record and looks for an existing row for the same applier and
 * plan. It adds a new row when none exists and otherwise updates the found row. It then shows a
 * success message and schedules myClose after 2000 ms, and any exception shows a failure message
 * instead.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LMS.Model;
using LMS.BFL;

public partial class Course_ApplyCourseEFRM : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }

    protected void btnYes_Click(object sender, EventArgs e)
    {
        ApplyCourse lac = new ApplyCourse();
        lac.ApplierID = SysAccess.UserId;
        lac.ApplyCourseAetiology = this.txtApplyCourseAetiology.Text;
        lac.ApplyCourseID = int.Parse(Request.QueryString["planid"].ToString());
        lac.ApplyTime = DateTime.Now;
        lac.AuditCause = "";
        lac.AuditerID = "";
        lac.AuditTime = DateTime.Now;
        lac.LastWriteTime = DateTime.Now;
        lac.Deleted = 0;
        string xxksp = ConfigurationManager.AppSettings["xxksp"];
        // AuditID starts at 0 only when the "xxksp" app setting is exactly "1". Any other value,
        // including a missing setting, gives 1.
        if (xxksp == "1")
        {
            lac.AuditID = 0;
        }
        else
        {
            lac.AuditID = 1;
        }
        try
        {
            DataTable dt = ApplyCourseBFL.Instance.GetApplyCourseDS("ApplierID='" + SysAccess.UserId + "' and ApplyCourseID=" + int.Parse(Request.QueryString["planid"].ToString())).Tables[0];
            if (dt.Rows.Count == 0)
            {
                ApplyCourseBFL.Instance.AddApplyCourse(lac);
            }
            else
            {
                // The found row's first column is taken as the record ID, so the update overwrites
                // that row instead of adding a second one.
                lac.ID = int.Parse(dt.Rows[0][0].ToString());
                ApplyCourseBFL.Instance.UpdateApplyCourseTwo(lac);
            }
            Js.InfoArtMsg(this, "申请成功！", "succeed");
            Js.RegisterStartupScript(this, "window.setTimeout(myClose,2000);");

        }
        catch
        {
            Js.InfoArtMsg(this, "申请失败！", "error");
        }
    }
}
