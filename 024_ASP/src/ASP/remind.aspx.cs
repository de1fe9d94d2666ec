/*
 * Builds the user's reminder page. On the first request it hands the current user's id to six
 * reminder controls, turns the three approval sections on or off from the user's rights, and sets
 * a shared IDs flag from the query string. At pre-render, when the request carries an ajax
 * parameter, it sums the reminder counts and redirects to busy.aspx if any reminder is pending.
 */
namespace ASP
{
	using System;
	using System.Web;
	using System.Web.Security;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.WebControls.WebParts;
	using System.Web.UI.HtmlControls;


	public class remind : LMS.PageBase, global::System.Web.SessionState.IRequiresSessionState {
		
		protected global::System.Web.UI.WebControls.Image img;
		
		protected global::UserControls_SurveyMsInfo SurveyMsInfo1;
		
		protected global::UserControls_ScheduleInformation ScheduleInformation1;
		
		protected global::UserControls_IssuesReminder IssuesReminder1;
		
		protected global::UserControls_ExaminationReminder ExaminationReminder1;
		
		protected global::UserControls_CourseLearnTime CourseLearnTime1;
		
		protected global::UserControls_LicenseUrges LicenseUrges1;
		
		protected global::UserControls_Approval Approval1;
		
		protected global::System.Web.UI.HtmlControls.HtmlForm form1;
		
		protected global::System.Web.Profile.DefaultProfile Profile {
			get {
				return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
			}
		}
		
		protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The page's Load runs before its child controls' Load, so each control already
                // has the user id when its own load handler runs.
                SurveyMsInfo1.UserId = SysAccess.UserId;
                ScheduleInformation1.UserId = SysAccess.UserId;
                IssuesReminder1.UserId = SysAccess.UserId;
                ExaminationReminder1.UserId = SysAccess.UserId;
                LicenseUrges1.UserId = SysAccess.UserId;
                CourseLearnTime1.UserId = SysAccess.UserId;

                // Each flag starts at 1 and drops to 0 when CheckRight denies its right; a user
                // holding only ApprovalPlanSEE ends with Course 0, License 0, Plan 1.
                Approval1.Course = 1;
                Approval1.License = 1;
                Approval1.Plan = 1;
                if (!CheckRight("ApprovalCourseSEE"))
                {
                    Approval1.Course = 0;
                }
                if (!CheckRight("ApprovalLicenseSEE"))
                {
                    Approval1.License = 0;
                }
                if (!CheckRight("ApprovalPlanSEE"))
                {
                    Approval1.Plan = 0;
                }

                // Only whether id is present matters: ?id= with an empty value still yields "1".
                // ExaminationReminder1 and LicenseUrges1 get no IDs value here.
                if (Request.QueryString["id"] != null)
                {
                    IssuesReminder1.IDs = "1";
                    ScheduleInformation1.IDs = "1";
                    SurveyMsInfo1.IDs = "1";
                    Approval1.IDs = "1";
                    CourseLearnTime1.IDs = "1";
                }
                else
                {
                    IssuesReminder1.IDs = "0";
                    ScheduleInformation1.IDs = "0";
                    SurveyMsInfo1.IDs = "0";
                    Approval1.IDs = "0";
                    CourseLearnTime1.IDs = "0";
                }
            }
        }

        /// <summary>
        /// Runs after the reminder controls' Page_Load, which fills their Count.
        /// </summary>
        protected void Page_PreRender(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (Request.QueryString["ajax"] != null)
                {
                    // Approval1 is left out of the sum; counts of 2, 0, 0, 1, 0, 0 give 3 and
                    // trigger the redirect.
                    int intCount = SurveyMsInfo1.Count + ScheduleInformation1.Count + IssuesReminder1.Count + ExaminationReminder1.Count + LicenseUrges1.Count + CourseLearnTime1.Count;
                    if (intCount != 0)
                    {
                        // Response.Redirect ends the response, so this page is not rendered; with
                        // a total of 0 the page renders as usual.
                        Response.Redirect("busy.aspx");
                    }
                }




            }
        }

	}
}
