/*
 * Builds MySQL statements for course applications and for the course and exam data shown around
 * them, and runs them through SqlHelper. Reads join ApplyCourse with Course, CourseToOrg,
 * ExemOptionsSetting and UserExamMark. Several of them append a condition built by the caller as
 * raw SQL text, either after WHERE or after WHERE 1=1. The three writes share ApplyParameters, and
 * each statement picks the names it needs from that one set. AuditID carries the audit outcome: 0
 * is pending, 1 is passed, and any other value is not passed.
 */
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 课程申请
    /// </summary>
    public class ApplyCourseBFL
    {
        public static readonly ApplyCourseBFL Instance = new ApplyCourseBFL();

        /// <summary>
        /// 审核用的申请列表：a 为 ApplyCourse，b 为 Course；AuditState 为审核状态的文字
        /// </summary>
        public DataSet GetAppApplyCourse(string strWhere)
        {
            // The CASE turns AuditID into text: 0 is pending, 1 is passed, and anything else, such
            // as 2, is not passed. The inner join leaves out applications whose course row is
            // missing.
            string sql = "SELECT a.ID, a.ApplierID, a.ApplyCourseID, b.Name, a.ApplyCourseAetiology, a.ApplyTime,"
                + " a.AuditID, CASE a.AuditID WHEN 0 THEN '未审核' WHEN 1 THEN '通过' ELSE '未通过' END AS AuditState,"
                + " a.AuditerID, a.AuditTime, a.AuditCause"
                + " FROM ApplyCourse a INNER JOIN Course b ON b.CourseID=a.ApplyCourseID";
            // A blank or whitespace-only condition adds no WHERE, so every application is
            // returned. A null strWhere throws here because Trim is called on it.
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("ApplyCourse", sql);
        }

        /// <summary>
        /// 用户选修（申请）的课程：a 为 Course，b 为 ApplyCourse；ExamID 为课程考试设置（无则空）
        /// </summary>
        public DataTable GetCourseInfo(string strWhere)
        {
            // strWhere follows WHERE 1=1, so it must start with AND. Because of the join, a course
            // with two applications appears twice unless strWhere narrows b.
            return SqlHelper.Query("Course", "SELECT a.CourseID, " + CourseExamID + " AS ExamID, a.Name, a.PhotoPath AS photopath, a.State, a.TypeID AS typeid, a.IsMustExam, a.Minutes"
                + " FROM Course a INNER JOIN ApplyCourse b ON b.ApplyCourseID=a.CourseID WHERE 1=1 " + strWhere).Tables[0];
        }

        /// <summary>
        /// 组织（岗位）的课程：a 为 Course，b 为 CourseToOrg；列同 GetCourseInfo
        /// </summary>
        public DataTable GetUserOrgCourse(string strWhere)
        {
            // The columns are the same as in GetCourseInfo, so both results have one shape. A
            // course linked to several organisations gives one row per CourseToOrg link.
            return SqlHelper.Query("Course", "SELECT a.CourseID, " + CourseExamID + " AS ExamID, a.Name, a.PhotoPath AS photopath, a.State, a.TypeID AS typeid, a.IsMustExam, a.Minutes"
                + " FROM Course a INNER JOIN CourseToOrg b ON b.CourseId=a.CourseID WHERE 1=1 " + strWhere).Tables[0];
        }

        /// <summary>
        /// This is a correlated subquery used as a column, and it needs Course to be aliased a. It
        /// picks the smallest ExamID set for the course, so exams 7 and 4 give 4, and a course with
        /// no setting gives NULL.
        /// </summary>
        private const string CourseExamID = "(SELECT MIN(s.ExamID) FROM ExemOptionsSetting s WHERE s.CourseID=a.CourseID)";

        /// <summary>
        /// 用户在课程考试中的成绩（ExamMark、IsPass），未考过则无行
        /// </summary>
        public DataSet SelectUserMarkElective(int courseId, string userId)
        {
            // Every Type 1 attempt on any of the course's exams is returned, highest ID first, so
            // the first row is the latest attempt. An empty table means the user never took the
            // exam.
            return SqlHelper.Query("UserExamMark", "SELECT m.ExamMark, m.IsPass FROM UserExamMark m INNER JOIN ExemOptionsSetting s ON s.ExamID=m.ExamID"
                + " WHERE m.Type=1 AND s.CourseID=@c AND m.UserID=@u ORDER BY m.ID DESC",
                SqlHelper.P("@c", courseId), SqlHelper.P("@u", userId));
        }

        /// <summary>
        /// 用户已通过申请的选修课及其考试成绩（ExamMark -2 为未考试）
        /// </summary>
        public DataTable SelectUserMarkElective(string userId)
        {
            // The LEFT JOINs keep approved courses that have no exam setting or no mark; those get
            // ExamMark -2 and IsPass 0. A course with several settings or attempts gives one row
            // for each combination.
            return SqlHelper.Query("Course", "SELECT c.CourseID, c.Name, c.Minutes, c.Credit, IFNULL(m.ExamMark, -2) AS ExamMark, IFNULL(m.IsPass, 0) AS IsPass, m.ExamTime"
                + " FROM ApplyCourse a INNER JOIN Course c ON c.CourseID=a.ApplyCourseID"
                + " LEFT JOIN ExemOptionsSetting s ON s.CourseID=c.CourseID"
                + " LEFT JOIN UserExamMark m ON m.ExamID=s.ExamID AND m.Type=1 AND m.UserID=a.ApplierID"
                + " WHERE a.ApplierID=@u AND a.AuditID=1 AND a.Deleted=0 AND c.Deleted=0 ORDER BY c.CourseID",
                SqlHelper.P("@u", userId)).Tables[0];
        }

        /// <summary>
        /// 课程的附件，strWhere 以 "and ..." 接在条件后
        /// </summary>
        public DataSet GetCourseOfAdjunct(string strWhere, int module)
        {
            return SqlHelper.Query("CourseAdjunct", "SELECT * FROM CourseAdjunct WHERE 1=1 " + strWhere + " ORDER BY ID");
        }

        /// <summary>
        /// 申请记录，ID 为第一列；strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetApplyCourseDS(string strWhere)
        {
            string sql = "SELECT * FROM ApplyCourse";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("ApplyCourse", sql);
        }

        public ApplyCourse GetApplyCourse(int id)
        {
            return SqlHelper.Model<ApplyCourse>("SELECT * FROM ApplyCourse WHERE ID=@ID", SqlHelper.P("@ID", id));
        }

        public void AddApplyCourse(ApplyCourse model)
        {
            // ID is not in the column list, so the database assigns it. A null AuditID or Deleted
            // is stored as 0, so a new application starts pending and not deleted.
            SqlHelper.Execute("INSERT INTO ApplyCourse (ApplierID, ApplyCourseID, ApplyCourseAetiology, ApplyTime, AuditID, AuditerID, AuditTime, AuditCause, Deleted, LastWriteTime)"
                + " VALUES (@ApplierID, @ApplyCourseID, @ApplyCourseAetiology, @ApplyTime, @AuditID, @AuditerID, @AuditTime, @AuditCause, @Deleted, @LastWriteTime)",
                ApplyParameters(model));
        }

        /// <summary>
        /// 重新申请：以 ID 更新整条申请
        /// </summary>
        public void UpdateApplyCourseTwo(ApplyCourse model)
        {
            // Every column is overwritten by ID, including applicant and course, so the model must
            // carry all values. Writing AuditID 0 here puts the application back into pending.
            SqlHelper.Execute("UPDATE ApplyCourse SET ApplierID=@ApplierID, ApplyCourseID=@ApplyCourseID, ApplyCourseAetiology=@ApplyCourseAetiology,"
                + " ApplyTime=@ApplyTime, AuditID=@AuditID, AuditerID=@AuditerID, AuditTime=@AuditTime, AuditCause=@AuditCause, Deleted=@Deleted,"
                + " LastWriteTime=@LastWriteTime WHERE ID=@ID", ApplyParameters(model));
        }

        /// <summary>
        /// 审核：只写审核人、审核时间、审核结果与原因
        /// </summary>
        public void UpdateApplyCourse(ApplyCourse model)
        {
            // Applicant, course and reason stay as stored. A null AuditID is written as 0, which
            // leaves the application pending.
            SqlHelper.Execute("UPDATE ApplyCourse SET AuditerID=@AuditerID, AuditTime=@AuditTime, AuditID=@AuditID, AuditCause=@AuditCause,"
                + " LastWriteTime=@LastWriteTime WHERE ID=@ID", ApplyParameters(model));
        }

        /// <summary>
        /// Null AuditID and Deleted become 0, and a null LastWriteTime becomes the current local
        /// time.
        /// </summary>
        private static MySqlConnector.MySqlParameter[] ApplyParameters(ApplyCourse model)
        {
            return new MySqlConnector.MySqlParameter[]
            {
                SqlHelper.P("@ID", model.ID), SqlHelper.P("@ApplierID", model.ApplierID), SqlHelper.P("@ApplyCourseID", model.ApplyCourseID),
                SqlHelper.P("@ApplyCourseAetiology", model.ApplyCourseAetiology), SqlHelper.P("@ApplyTime", model.ApplyTime),
                SqlHelper.P("@AuditID", model.AuditID ?? 0), SqlHelper.P("@AuditerID", model.AuditerID), SqlHelper.P("@AuditTime", model.AuditTime),
                SqlHelper.P("@AuditCause", model.AuditCause), SqlHelper.P("@Deleted", model.Deleted ?? 0),
                SqlHelper.P("@LastWriteTime", model.LastWriteTime ?? System.DateTime.Now)
            };
        }

        /// <summary>
        /// 可申请的课程（a 为 Course），strWhere 以 " and ..." 接在条件后；top 大于 0 时只取申请最多的前 top 门（热门）。
        /// Tables[0] 为总数，Tables[1] 为当前页
        /// </summary>
        public DataSet GetCourse(string strWhere, int top, int pageSize, int pageIndex, out int totalRecord, out int pageCount)
        {
            string from = " FROM Course a WHERE 1=1 " + strWhere;
            string order = " ORDER BY a.CourseID DESC";
            if (top > 0)
            {
                // The filtered courses are ranked by their count of non-deleted applications, with
                // newer CourseID breaking ties, and cut to top rows. Paging then runs over that
                // derived table, which keeps the alias a. The outer ORDER BY is left empty in this
                // case.
                from = " FROM (SELECT a.*" + from + " ORDER BY (SELECT COUNT(*) FROM ApplyCourse h WHERE h.ApplyCourseID=a.CourseID AND h.Deleted=0) DESC, a.CourseID DESC LIMIT " + top + ") a";
                order = "";
            }
            return SqlHelper.Page("Course", "SELECT a.*", from, order, pageSize, pageIndex, out totalRecord, out pageCount);
        }

        /// <summary>
        /// 用户对课程的申请状态：1 通过，0 待审核，2 未通过，-1 未申请
        /// </summary>
        public int CheckApplyCourse(int courseId, string userId)
        {
            // Only the newest non-deleted application, the one with the highest ID, counts, so a
            // new application replaces an earlier refusal. If there is no row, the method returns
            // -1.
            object o = SqlHelper.Scalar("SELECT AuditID FROM ApplyCourse WHERE ApplyCourseID=@c AND ApplierID=@u AND Deleted=0 ORDER BY ID DESC LIMIT 1",
                SqlHelper.P("@c", courseId), SqlHelper.P("@u", userId));
            return o == null ? -1 : System.Convert.ToInt32(o);
        }

        /// <summary>
        /// 用户最近一次课程考试的结果：1 通过，2 未通过，0 未考
        /// </summary>
        public int CheckExam(int courseId, string userId)
        {
            // Takes IsPass from the user's newest Type 1 mark across all exams set for the course.
            // If there is no mark, the method returns 0; otherwise IsPass is returned as stored.
            object o = SqlHelper.Scalar("SELECT m.IsPass FROM UserExamMark m INNER JOIN ExemOptionsSetting s ON s.ExamID=m.ExamID"
                + " WHERE m.Type=1 AND s.CourseID=@c AND m.UserID=@u ORDER BY m.ID DESC LIMIT 1",
                SqlHelper.P("@c", courseId), SqlHelper.P("@u", userId));
            return o == null ? 0 : System.Convert.ToInt32(o);
        }

        /// <summary>
        /// 申请通过的时间（AuditTime）与课程考试须在通过后几天内参加（Examdate）
        /// </summary>
        public DataTable GetTime(string userId, int courseId)
        {
            // Gives one row per pair of non-deleted application and exam setting, newest
            // application first, so the first row holds the latest AuditTime.
            return SqlHelper.Query("ApplyCourse", "SELECT s.ExamDate AS Examdate, a.AuditTime FROM ApplyCourse a INNER JOIN ExemOptionsSetting s ON s.CourseID=a.ApplyCourseID"
                + " WHERE a.ApplierID=@u AND a.ApplyCourseID=@c AND a.Deleted=0 ORDER BY a.ID DESC",
                SqlHelper.P("@u", userId), SqlHelper.P("@c", courseId)).Tables[0];
        }

        /// <summary>
        /// 考生所在组织（岗位）的课程中设有考试的课程及其考试，列同 AchievementBFL.GetCourseByUserID（首页把两者的行合在一张表里）：
        /// CourseID、ExamID、Name、AuditTime（考试设置的时间）、ExamTime、ExamMark、ispass、ExamDate、IsCanRetry
        /// </summary>
        public DataSet GetCourseAndExam(string userId, string positionId)
        {
            // Only courses linked to the given organisation that also have an exam setting appear.
            // The setting's LastWriteTime is renamed AuditTime to match the other method's
            // columns. The user filter sits in the LEFT JOIN, so exams the user has not taken
            // still appear with NULL mark columns.
            return SqlHelper.Query("Course", "SELECT c.CourseID, s.ExamID, c.Name, s.LastWriteTime AS AuditTime, m.ExamTime, m.ExamMark, m.IsPass AS ispass, s.ExamDate, s.IsCanRetry"
                + " FROM CourseToOrg o INNER JOIN Course c ON c.CourseID=o.CourseId"
                + " INNER JOIN ExemOptionsSetting s ON s.CourseID=c.CourseID"
                + " LEFT JOIN UserExamMark m ON m.ExamID=s.ExamID AND m.Type=1 AND m.UserID=@u"
                + " WHERE o.OrgId=@p AND c.Deleted=0 ORDER BY c.CourseID",
                SqlHelper.P("@u", userId), SqlHelper.P("@p", positionId));
        }
    }
}
