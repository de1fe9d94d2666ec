/*
 * Replies to a request with one number: the sum of seven reminder counts for the current user.
 * Each count method passes a where clause to a BFL singleton and counts rows of the first returned
 * table. Some methods also filter those rows in memory by date or by recipient. User ids go
 * through EscapeSql before being pasted into a quoted literal.
 */
using System;
using System.Data;
using LMS.BFL;



using System.Web;

using System.Web.UI;

using System.Web.UI.WebControls;
public partial class remindAjax : LMS.PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The counts are ints, so they are added rather than joined as text. Counts of 2, 0, 1, 0,
        // 3, 0 and 1 give a response body of "7".
        Response.Write(this.Approval() + this.LicenseUrges() + this.CourseLearnTime()
            + this.ExaminationReminder() + this.IssuesReminder() + this.ScheduleInformation()
            + this.CountSurveyMsInfo());
    }
    /// <summary>
    /// 待办提醒--审核-统计
    /// </summary>
    /// <returns></returns>
    public int Approval()
    {
        int ApprovalCount = 0;
        // Each kind of pending application is counted only for a user who has the right to approve it.
        if (this.CheckRight("ApprovalCourseSEE"))
        {
            // Each branch adds the row count of its own query. These filters are fixed literals
            // and contain no user input.
            DataTable PlanTB = ApplyCourseBFL.Instance.GetApplyCourseDS(" auditid=0 and Deleted=0 ").Tables[0];
            ApprovalCount = ApprovalCount + PlanTB.Rows.Count;
        }
        if (this.CheckRight("ApprovalLicenseSEE"))
        {
            DataTable PlanTB = ApplyLicenseBFL.Instance.GetApplyLicenseDS(" a.states=0 and b.Deleted=0").Tables[0];
            ApprovalCount = ApprovalCount + PlanTB.Rows.Count;
        }
        if (this.CheckRight("ApprovalPlanSEE"))
        {
            DataTable PlanTB = ApplyPlanBFL.Instance.GetApplyPlanDS(" a.ispass=0 and a.Deleted=0 and b.deleted=0 ").Tables[0];
            ApprovalCount = ApprovalCount + PlanTB.Rows.Count;
        }
        return ApprovalCount;
    }
    /// <summary>
    /// 待办提醒--资格证书催办
    /// </summary>
    /// <returns></returns>
    public int LicenseUrges()
    {
        // Counts unread messages with Comefrom=1 whose recipient equals this user's id.
        DataTable RDt = SMessageBFL.Instance.GetSMessageTOPOne(" Comefrom=1 and ReadState=0 and RecID='" + EscapeSql(this.SysAccess.UserId) + "'").Tables[0];
        return RDt.Rows.Count;
    }
    /// <summary>
    /// 待办提醒--资格证书学习进度
    /// </summary>
    /// <returns></returns>
    public int CourseLearnTime()
    {
        DataTable PlanTB = LicenseBFL.Instance.GetCourseLearnTime(this.SysAccess.UserId).Tables[0];
        return PlanTB.Rows.Count;
    }
    /// <summary>
    /// 待办提醒--考试提醒
    /// </summary>
    /// <returns></returns>
    public int ExaminationReminder()
    {
        string RecID = "";
        DateTime URL2 = new DateTime();
        int URL2Count = 0;

        // No recipient filter is used for this query. RecID holds comma-separated ids, and the
        // current user is matched against them in memory below.
        DataTable RDt = SMessageBFL.Instance.GetSMessageTOPOne(" Comefrom=4 and ReadState=0  ").Tables[0];
        if (RDt.Rows.Count > 0)
        {
            DataTable RDt1 = new DataTable();
            RDt1.Columns.Add("Title", System.Type.GetType("System.String"));
            RDt1.Columns.Add("time", System.Type.GetType("System.DateTime"));
            for (int i = 0; i < RDt.Rows.Count; i++)
            {
                RDt1.NewRow();
                RecID = RDt.Rows[i]["RecID"].ToString();
                RDt.Rows[i]["Title"].ToString();
                URL2 = DateTime.Parse(RDt.Rows[i]["URL2"].ToString());
                // Comparing only the date parts keeps messages whose URL2 date is today or later,
                // whatever the time of day.
                if (DateTime.Parse(URL2.ToString("yyyy-MM-dd")) >= DateTime.Parse(System.DateTime.Now.ToString("yyyy-MM-dd")))
                {
                    // Split items must equal the user id exactly. For example, in "u1,u2" the item
                    // "u2" matches, but in "u1, u2" the item " u2" does not. A user id listed
                    // twice adds twice.
                    foreach (string item in RecID.Split(','))
                    {
                        if (item == this.SysAccess.UserId)
                        {
                            // Checks whether today lies 0 to 10 days before URL2. If URL2 is 5
                            // days ahead, j = 5 matches and adds 1; if it is 11 or more days
                            // ahead, nothing is added.
                            for (int j = 0; j <= 10; j++)
                            {
                                DateTime time = URL2.AddDays(-j);
                                if (time.ToString("yyyy-MM-dd") == System.DateTime.Now.ToString("yyyy-MM-dd"))
                                {
                                    URL2Count++;
                                }
                            }

                        }
                    }

                }

            }


        }
        return URL2Count++;
    }
    /// <summary>
    /// 待办提醒--问题回复提醒
    /// </summary>
    /// <returns></returns>
    public int IssuesReminder()
    {
        // Unread messages with Comefrom=3 addressed to this user.
        DataTable RDt = SMessageBFL.Instance.GetSMessageTOP(" Comefrom=3 and ReadState=0 and RecID='" + EscapeSql(this.SysAccess.UserId) + "'").Tables[0];
        return RDt.Rows.Count;
    }
    /// <summary>
    /// 待办提醒--日程安排
    /// </summary>
    /// <returns></returns>
    public int ScheduleInformation()
    {
        // DateTime.Now is turned into text using the server's current culture. The query returns
        // entries that have not yet started or have not yet ended.
        string where = " UserID='" + EscapeSql(this.SysAccess.UserId) + "' and (StartTime > '" + System.DateTime.Now + "' or  EndTime > '" + System.DateTime.Now + "')";
        DataTable PlanTB = DailyArrangeBFL.Instance.GetDailyArrangeDS(where).Tables[0];
        int RminderCount = 0;
        if (PlanTB.Rows.Count > 0)
        {
            for (int i = 0; i < PlanTB.Rows.Count; i++)
            {
                // For Type "1", begin steps one day at a time from StartTime, keeping its time of
                // day, while it is at or before EndTime. Today counts if it is the day before any
                // step. For a start of the 10th at 09:00 and an end of the 12th at 17:00, the
                // steps are the 10th, 11th and 12th, so the 9th, 10th and 11th each count. An end
                // of the 12th at 08:00 stops after the 11th.
                if (PlanTB.Rows[i]["Type"].ToString() == "1")
                {
                    string StartTime = PlanTB.Rows[i]["StartTime"].ToString();
                    string EndTime = PlanTB.Rows[i]["EndTime"].ToString();
                    DateTime START = Convert.ToDateTime(StartTime);
                    DateTime begin = Convert.ToDateTime(START.ToString());
                    DateTime GUOQI = Convert.ToDateTime(EndTime);
                    DateTime end = Convert.ToDateTime(GUOQI.ToString());
                    for (; end >= begin; begin = begin.AddDays(1))
                    {
                        DateTime N = begin.AddDays(-1);
                        if (N.ToString("yyyy-MM-dd") == System.DateTime.Now.ToString("yyyy-MM-dd"))
                        {
                            RminderCount++;
                        }

                    }
                }
                else if (PlanTB.Rows[i]["Type"].ToString() == "2")
                {
                    string StartTime = PlanTB.Rows[i]["StartTime"].ToString();
                    DateTime START = Convert.ToDateTime(StartTime);
                    DateTime begin = Convert.ToDateTime(START.ToString());
                    DateTime N = begin.AddDays(-1);
                    if (N.ToString("yyyy-MM-dd") == System.DateTime.Now.ToString("yyyy-MM-dd"))
                    {
                        RminderCount++;
                    }
                }

            }

        }
        return RminderCount;
    }
    /// <summary>
    /// 待办提醒--调查问卷
    /// </summary>
    /// <returns></returns>
    public int CountSurveyMsInfo()
    {
        // Open surveys (State=1) whose Maturity is still in the future.
        DataTable PlanTB = SurveyBFL.Instance.GetSurveyDS(" State=1 and Maturity > '" + System.DateTime.Now + "'").Tables[0];
        int rwm = 0;
        if (PlanTB.Rows.Count > 0)
        {
            for (int i = 0; i < PlanTB.Rows.Count; i++)
            {
                // One query runs per open survey, and the survey is counted when this user has no
                // answer row for it. int.Parse throws if an id is not numeric.
                DataTable ADt = SurveyAnswersBFL.Instance.GetSurveyAnswersDS(" userid='" + EscapeSql(this.SysAccess.UserId) + "' and SurveyID=" + int.Parse(PlanTB.Rows[i]["id"].ToString()) + "").Tables[0];
                if (ADt.Rows.Count == 0)
                {
                    rwm++;
                }
            }
        }
        return rwm;
    }

    /// <summary>
    /// Doubling each single quote keeps the value inside a single-quoted literal; for example,
    /// "o'neil" becomes "o''neil". A null value is returned as null.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }
}
