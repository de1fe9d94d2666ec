/*
 * Shows the signed-in user's name on first load, puts the user id and token into hidden labels and
 * hidden fields, and works out which menu entries and role choices to offer. CheckRightNow turns
 * each CheckRight result into a 1/0 flag, rolls entry flags up into group flags and group flags
 * into section flags, and removes role choices whose sections all end at 0. When the Token app
 * setting is "1", two client timers are started. Logging off takes the user out of an
 * application-wide list, signs out of forms authentication and sends the parent window to
 * elogin.aspx.
 */
using System;
using System.Configuration;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using LMS.BFL;
using LMS.Model;

public partial class Top : LMS.PageBase
{
    /// <summary>
    /// Visibility flags: one per section (intSM, intEM, intBM, intUM, intRM, intAM, intSysM), per
    /// group (_A0, _B0, ...) and per entry (_A1, _A2, ...). Each starts at 1 and drops to 0 only in
    /// CheckRightNow. A new page object is built for every request, so on postbacks, when
    /// CheckRightNow is not called, every flag stays 1.
    /// </summary>
    public int intSM = 1;
    public int intSM_A0 = 1;
    public int intSM_A1 = 1;
    public int intSM_A2 = 1;
    public int intSM_A3 = 1;
    public int intSM_B0 = 1;
    public int intSM_B1 = 1;
    public int intSM_B2 = 1;
    public int intSM_C0 = 1;
    public int intSM_C1 = 1;
    public int intSM_D0 = 1;
    public int intSM_D1 = 1;
    public int intSM_D2 = 1;

    public int intEM = 1;
    public int intEM_A0 = 1;
    public int intEM_A1 = 1;
    public int intEM_B0 = 1;
    public int intEM_B1 = 1;
    public int intEM_B2 = 1;
    public int intEM_B3 = 1;
    public int intEM_C0 = 1;
    public int intEM_C1 = 1;
    public int intEM_C2 = 1;

    public int intBM = 1;
    public int intBM_A0 = 1;
    public int intBM_A1 = 1;
    public int intBM_A2 = 1;
    public int intBM_B0 = 1;
    public int intBM_B1 = 1;
    public int intBM_B2 = 1;
    public int intBM_B3 = 1;
    public int intBM_B4 = 1;
    public int intBM_C0 = 1;
    public int intBM_C1 = 1;
    public int intBM_C2 = 1;
    public int intBM_C3 = 1;
    public int intBM_C4 = 1;

    public int intUM = 1;
    public int intUM_A0 = 1;
    public int intUM_A1 = 1;
    public int intUM_A2 = 1;

    public int intRM = 1;
    public int intRM_A0 = 1;
    public int intRM_A1 = 1;
    public int intRM_A2 = 1;
    public int intRM_A3 = 1;
    public int intRM_A4 = 1;
    public int intRM_B0 = 1;
    public int intRM_B1 = 1;
    public int intRM_B2 = 1;
    public int intRM_B3 = 1;
    public int intRM_B4 = 1;
    public int intRM_C0 = 1;
    public int intRM_C1 = 1;
    public int intRM_C2 = 1;
    public int intRM_C3 = 1;

    public int intAM = 1;
    public int intAM_A0 = 1;
    public int intAM_A1 = 1;
    public int intAM_A2 = 1;

    /// <summary>
    /// System-management flags; unlike the other sections, intSysM alone decides whether the "SA"
    /// role choice is kept.
    /// </summary>
    public int intSysM = 1;
    public int intSysM_A0 = 1;
    public int intSysM_A1 = 1;
    public int intSysM_A2 = 1;
    public int intSysM_B0 = 1;
    public int intSysM_B1 = 1;
    public int intSysM_C0 = 1;
    public int intSysM_C1 = 1;
    public int intSysM_C2 = 1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // These run on every request, outside the IsPostBack test: changing the role list calls
        // the client function ChangeRole with the selected value, and the user-id and token labels
        // are rendered but hidden by CSS.
        ddlRole.Attributes.Add("onchange", "ChangeRole(this.value);");
        lblUserId.Style["display"] = "none";
        lblKey.Style["display"] = "none";

        if (!IsPostBack)
        {
            // The click only posts back to lbtnLogOff_Click if the user accepts the browser's
            // log-off confirmation.
            lbtnLogOff.Attributes.Add("onclick", "return confirm('您确定要注销登录吗？');");
            lblKey.Text = SysAccess.Token;
            hideKey.Value = SysAccess.Token;

            hideUserId.Value = SysAccess.UserId;
            lblUserId.Text = SysAccess.UserId;
            lblUser.Text = SysAccess.CName;

            // Runs before rendering so that the flags and the trimmed role list are in place, and
            // only on the first load.
            this.CheckRightNow();
            // The Token key must exist, because ToString on a missing key throws. With the value
            // "1", CheckToken runs every 300000 ms (5 minutes) and CheckCookieToken every 5000 ms
            // (5 seconds).
            if (System.Configuration.ConfigurationSettings.AppSettings["Token"].ToString() == "1")
            {
                Js.RegisterStartupScript(this, "setInterval(CheckToken,300000);setInterval(CheckCookieToken,5000);");
            }

        }
    }

    /// <summary>
    /// An entry flag drops to 0 when CheckRight denies its right. A group flag drops to 0 only when
    /// the sum of its entries is 0, and a section flag only when the sum of its groups is 0. For
    /// example, if SurveyManagementSEE is denied and CourseToOrgSEE is granted, intSM_A1=0 and
    /// intSM_A2=1, the sum is at least 1, and intSM_A0 and intSM stay 1. Every sum must come after
    /// the tests that set its terms.
    /// </summary>
    private void CheckRightNow()
    {
        //调研管理
        if (!CheckRight("SurveyManagementSEE"))
        {
            intSM_A1 = 0;
        }

        if (!CheckRight("CourseToOrgSEE"))
        {
            intSM_A2 = 0;
        }

        if (!CheckRight("ApprovalCourseSEE"))
        {
            intSM_A3 = 0;
        }

        if(intSM_A1+intSM_A2+intSM_A3==0)
        {
            intSM_A0 = 0;
        }

        if (!CheckRight("PlanSEE"))
        {
            intSM_B1 = 0;
        }

        if (!CheckRight("ApprovalPlanSEE"))
        {
            intSM_B2 = 0;
        }

        if (intSM_B1 + intSM_B2 == 0)
        {
            intSM_B0 = 0;
        }

        if (!CheckRight("OrgStudyMonthSEE"))
        {
            intSM_C1 = 0;
        }

        if (intSM_C1 == 0)
        {
            intSM_C0 = 0;
        }

        if (!CheckRight("StudyNoteSEE"))
        {
            intSM_D1 = 0;
        }

        if (!CheckRight("CourseStudyInfoSEE"))
        {
            intSM_D2 = 0;
        }

        if (intSM_D1 + intSM_D2 == 0)
        {
            intSM_D0 = 0;
        }

        // The survey section is hidden only when all four of its groups, A to D, are 0.
        if (intSM_A0 + intSM_B0 + intSM_C0 + intSM_D0 == 0)
        {
            intSM = 0;
        }

        //考试管理
        if (!CheckRight("ExamQuestionSEE"))
        {
            intEM_A1 = 0;
        }

        if (intEM_A1 == 0)
        {
            intEM_A0 = 0;
        }

        if (!CheckRight("ExemOptionsSettingSEE"))
        {
            intEM_B1 = 0;
        }

        if (!CheckRight("AloneExamSetLFRMSEE"))
        {
            intEM_B2 = 0;
        }

        if (!CheckRight("MarkMessageSEE"))
        {
            intEM_B3 = 0;
        }

        if (intEM_B1 + intEM_B2 + intEM_B3 == 0)
        {
            intEM_B0 = 0;
        }

        // Both exam C entries depend on the same MarkInToSEE right, so intEM_C1 and intEM_C2
        // always end equal and intEM_C0 follows them.
        if (!CheckRight("MarkInToSEE"))
        {
            intEM_C1 = 0;
        }

        if (!CheckRight("MarkInToSEE"))
        {
            intEM_C2 = 0;
        }

        if (intEM_C1 + intEM_C2 == 0)
        {
            intEM_C0 = 0;
        }

        if (intEM_A0 + intEM_B0 + intEM_C0 == 0)
        {
            intEM = 0;
        }

        //课程管理
        if (!CheckRight("PublicCourseSEE"))
        {
            intBM_A1 = 0;
        }

        if (!CheckRight("DIYCourseSEE"))
        {
            intBM_A2 = 0;
        }


        if (intBM_A1 + intBM_A2 == 0)
        {
            intBM_A0 = 0;
        }


        if (!CheckRight("CourseSEE"))
        {
            intBM_B1 = 0;
        }


        // ExamQuestionSEE also sets intEM_A1 above, so denying it hides entries in both the exam
        // and course sections.
        if (!CheckRight("ExamQuestionSEE"))
        {
            intBM_B2 = 0;
        }

        if (!CheckRight("KnowledgeManage_ESEE"))
        {
            intBM_B3 = 0;
        }

        if (!CheckRight("KnowledgeTransfer_ESEE"))
        {
            intBM_B4 = 0;
        }

        if (intBM_B1 + intBM_B2 + intBM_B3 + intBM_B4 == 0)
        {
            intBM_B0 = 0;
        }


        if (!CheckRight("CourseTypeSEE"))
        {
            intBM_C1 = 0;
        }

        if (!CheckRight("PlanTypeSEE"))
        {
            intBM_C2 = 0;
        }

        if (!CheckRight("GradeManageSEE"))
        {
            intBM_C3 = 0;
        }

        if (!CheckRight("KnowledgeClassManage_ESEE"))
        {
            intBM_C4 = 0;
        }

        if (intBM_C1 + intBM_C2 + intBM_C3 + intBM_C4 == 0)
        {
            intBM_C0 = 0;
        }

        if (intBM_A0 + intBM_B0 + intBM_C0 == 0)
        {
            intBM = 0;
        }

        //用户管理
        if (!CheckRight("LMSUserSEE"))
        {
            intUM_A1 = 0;
        }

        if (!CheckRight("UserInfoListSEE"))
        {
            intUM_A2 = 0;
        }

        if (intUM_A2 == 0)
        {
            intUM_A0 = 0;
        }

        // The user section has a single group, so intUM ends equal to intUM_A0.
        if (intUM_A0 == 0)
        {
            intUM = 0;
        }

        //报表管理
        if (!CheckRight("CourseStudyInfoSEE"))
        {
            intRM_A1 = 0;
        }


        // MarkInToSEE likewise drives two report entries here, intRM_A2 and intRM_A3.
        if (!CheckRight("MarkInToSEE"))
        {
            intRM_A2 = 0;
        }

        if (!CheckRight("MarkInToSEE"))
        {
            intRM_A3 = 0;
        }

        if (!CheckRight("UserInfoListSEE"))
        {
            intRM_A4 = 0;
        }


        if (intRM_A1 + intRM_A2 + intRM_A3 + intRM_A4 == 0)
        {
            intRM_A0 = 0;
        }


        if (!CheckRight("OrgStudyMonthSEE"))
        {
            intRM_B1 = 0;
        }


        if (!CheckRight("UserPerformanceSEE"))
        {
            intRM_B2 = 0;
        }


        if (!CheckRight("LoginLogSEE"))
        {
            intRM_B3 = 0;
        }

        if (!CheckRight("OrgUserSEE"))
        {
            intRM_B4 = 0;
        }

        if (intRM_B1 + intRM_B2 + intRM_B3 + intRM_B4 == 0)
        {
            intRM_B0 = 0;
        }

        if (!CheckRight("GoodUserSEE"))
        {
            intRM_C1 = 0;
        }

        if (!CheckRight("HotCourseSEE"))
        {
            intRM_C2 = 0;
        }

        if (intRM_C1 + intRM_C2 == 0)
        {
            intRM_C0 = 0;
        }

        if (intRM_A0 + intRM_B0 + intRM_C0 == 0)
        {
            intRM = 0;
        }

        // This section reuses the SurveyManagementSEE and CourseToOrgSEE rights that were already
        // checked for intSM_A1 and intSM_A2.
        if (!CheckRight("SurveyManagementSEE"))
        {
            intAM_A1 = 0;
        }

        if (!CheckRight("CourseToOrgSEE"))
        {
            intAM_A2 = 0;
        }

        if (intAM_A1 + intAM_A2 == 0)
        {
            intAM_A0 = 0;
        }

        if (intAM_A0 == 0)
        {
            intAM = 0;
        }

        // The role with text 培训管理员 and value "1" is removed when the report, user, AM, survey and
        // exam sections are all 0; intBM is not part of this sum. ListItem equality compares text
        // and value, so nothing is removed if no item matches both.
        if (intRM + intUM + intAM + intSM + intEM == 0)
        {
            ddlRole.Items.Remove(new ListItem("培训管理员", "1"));
        }

        //系统管理
        if (!CheckRight("LMSOrgSEE"))
        {
            intSysM_A1 = 0;
        }

        if (intSysM_A1 == 0)
        {
            intSysM_A0 = 0;
        }

        if (!CheckRight("LMSUserSEE"))
        {
            intSysM_B1 = 0;
        }

        if (intSysM_B1 == 0)
        {
            intSysM_B0 = 0;
        }

        if (!CheckRight("LMSUserGroupSEE"))
        {
            intSysM_C1 = 0;
        }

        if (!CheckRight("LMSUserGroupRightSEE"))
        {
            intSysM_C2 = 0;
        }

        if (intSysM_C1 + intSysM_C2 == 0)
        {
            intSysM_C0 = 0;
        }

        if (intSysM_A0 + intSysM_B0 + intSysM_C0 == 0)
        {
            intSysM = 0;
        }

        // The "SA" role choice depends only on the system section, which is computed after the
        // role-"1" test.
        if (intSysM == 0)
        {
            ddlRole.Items.Remove(new ListItem("系统管理员", "SA"));
        }



    }
    /// <summary>
    /// Empty handler; the log-off work is done in lbtnLogOff_Click.
    /// </summary>
    protected void ibtnLogOff_Click(object sender, ImageClickEventArgs e){}

    /// <summary>
    /// Any exception inside the try is swallowed, for example ToString on a missing SESSION_USER
    /// entry, so SignOut and the redirect still run.
    /// </summary>
    protected void lbtnLogOff_Click(object sender, EventArgs e)
    {
        try
        {
            //退出时，将此用户从全局列表中去掉
            string strUserId;
            System.Collections.ArrayList ls;

            strUserId = this.Session["SESSION_USER"].ToString();
            // The list is an ArrayList in application state, shared by all sessions. Remove drops
            // only the first matching user id, and the list is then stored back under the same
            // key.
            ls = (System.Collections.ArrayList)Application.Get("GLOBAL_USER_LIST");
            if (strUserId != null && ls != null)
            {
                ls.Remove(strUserId);
                Application.Add("GLOBAL_USER_LIST", ls);
            }
            // The key is kept, but its value is set to the empty string.
            Session["SESSION_USER"] = "";
        }
        catch { }
        FormsAuthentication.SignOut();
        // The script sets parent.location, so the containing window goes to elogin.aspx, not just
        // this page.
        string js = "<script language=javascript>parent.location.href='elogin.aspx'</script>";
        Page.RegisterStartupScript("sHtml", js);
    }
}
