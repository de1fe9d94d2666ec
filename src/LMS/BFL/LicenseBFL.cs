/*
 * License-related reads plus one write, the login post history. The reads cover unfinished course
 * time, course satisfaction for a chart, a license by ID, the licenses a user holds or a post
 * offers, and per-license breakdowns of required abilities. Those breakdowns include each
 * ability's courses, learned minutes and exam marks. Most queries that join Course, License or
 * Ability filter out rows with Deleted set.
 */
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 执照
    /// </summary>
    public class LicenseBFL
    {
        public static readonly LicenseBFL Instance = new LicenseBFL();

        /// <summary>
        /// 写登录历史：用户与登录时所在的岗位
        /// </summary>
        public void WritePostHistory(string userId, string postId)
        {
            // Each call adds a new row stamped with the database time.
            SqlHelper.Execute("INSERT INTO PostHistory (UserID, PostID, LoginTime) VALUES (@UserID, @PostID, NOW())",
                SqlHelper.P("@UserID", userId), SqlHelper.P("@PostID", postId));
        }

        /// <summary>
        /// 用户学过但学时未满的课程：Type（1 单独课程、2 岗位执照、3 培训计划）, Name, Minutes, TotalTime, CourseID, ModuleID
        /// </summary>
        public DataSet GetCourseLearnTime(string userId)
        {
            // Only rows still below the course's Minutes are listed: 45 of 60 appears, 60 of 60
            // does not. Type is the LearnTime Module renamed, and the most recent learning comes
            // first.
            return SqlHelper.Query("LearnTime", "SELECT t.Module AS Type, c.Name, c.Minutes, t.TotalTime, t.CourseID, t.ModuleID"
                + " FROM LearnTime t JOIN Course c ON c.CourseID=t.CourseID"
                + " WHERE t.UserID=@UserID AND t.TotalTime<c.Minutes AND c.Deleted=0 ORDER BY t.LastWriteTime DESC",
                SqlHelper.P("@UserID", userId));
        }

        /// <summary>
        /// 课程满意度的前 8 门（首页图表的颜色数）：Name, count（评分之和）；orderBy 为调用方给的 order by 子句（可空）
        /// </summary>
        public DataSet GetSurveyForCourse(string orderBy)
        {
            // orderBy sits between GROUP BY and LIMIT 8, so it must be an ORDER BY clause or
            // empty. Without it, which 8 rows come back is not defined. count is the sum of Degree
            // values, not the number of ratings.
            return SqlHelper.Query("SurveyForCourse", "SELECT c.Name, SUM(s.Degree) AS count FROM SatisfactionDegree s JOIN Course c ON c.CourseID=s.ObjectID"
                + " WHERE s.ObjectType=1 AND c.Deleted=0 GROUP BY c.CourseID, c.Name " + orderBy + " LIMIT 8");
        }
    

        /// <summary>
        /// strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetLicenseDS(string strWhere)
        {
            // A null strWhere throws at Trim; whitespace-only text means no filter.
            string sql = "SELECT * FROM License";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("License", sql);
        }

        /// <summary>
        /// 用户持有该执照的条数（0 为未持有）
        /// </summary>
        public int CheckLicenseHave(string userId, string licenseId)
        {
            // Returns a count rather than a bool; duplicate UserLicense rows give values above 1.
            return SqlHelper.Count("SELECT COUNT(*) FROM UserLicense WHERE UserID=@u AND LicenseID=@l", SqlHelper.P("@u", userId), SqlHelper.P("@l", licenseId));
        }

        /// <summary>
        /// 用户已获得的执照：ID, Name（按颁发先后）
        /// </summary>
        public DataSet GetMyLicenseY(string userId)
        {
            // Held licenses marked deleted are hidden.
            return SqlHelper.Query("License", "SELECT l.ID, l.Name FROM UserLicense u INNER JOIN License l ON l.ID=u.LicenseID"
                + " WHERE u.UserID=@u AND l.Deleted=0 ORDER BY u.IssueTime, u.ID", SqlHelper.P("@u", userId));
        }

        /// <summary>
        /// 执照
        /// </summary>
        public License GetLicense(int licenseId)
        {
            // Only ID, Name and Descrip are selected.
            return SqlHelper.Model<License>("SELECT ID, Name, Descrip FROM License WHERE ID=@id", SqlHelper.P("@id", licenseId));
        }

        /// <summary>
        /// 岗位可考取的执照：ID, Name；userId 不参与筛选
        /// </summary>
        public DataSet GetMyLicense(string userId, string postId)
        {
            // userId is never used. Only enabled (State=1), non-deleted licenses linked to the
            // post come back, in link-row order.
            return SqlHelper.Query("License", "SELECT l.ID, l.Name FROM LicensePost p INNER JOIN License l ON l.ID=p.LicenseID"
                + " WHERE p.PostID=@p AND l.State=1 AND l.Deleted=0 ORDER BY p.ID", SqlHelper.P("@p", postId));
        }

        /// <summary>
        /// 用户已获得的、属于该岗位的执照：ID, Name
        /// </summary>
        public DataSet GetMyLicenseY(string userId, string postId)
        {
            // EXISTS rather than a join, so a license linked to the post more than once still
            // yields one row per UserLicense row.
            return SqlHelper.Query("License", "SELECT l.ID, l.Name FROM UserLicense u INNER JOIN License l ON l.ID=u.LicenseID"
                + " WHERE u.UserID=@u AND l.Deleted=0 AND EXISTS (SELECT 1 FROM LicensePost p WHERE p.LicenseID=l.ID AND p.PostID=@p)"
                + " ORDER BY u.IssueTime, u.ID", SqlHelper.P("@u", userId), SqlHelper.P("@p", postId));
        }

        /// <summary>
        /// 执照所需的能力及其课程与能力考试（按能力分组）：AbilityName, CourseName, Minutes（标准学时）,
        /// TotalTime（用户在该执照下学过的分钟，未学为空）, ExamMark（能力考试成绩，未考为空）, CourseID,
        /// ExamID（课程的能力考试，-1 为无需考试）, AbilityID, PostID（即执照 ID：学习时记在执照模块之下，学完返回该执照）
        /// </summary>
        public DataSet GetLAC(string userId, string licenseId)
        {
            // One row per required ability and course. ExamID is the course's highest ExamID in
            // AbilitiesExamSet, or -1 if there is none. ExamMark is the user's best Type 3 mark
            // for it, null if never taken. Time counts only under this license (Module 2, ModuleID
            // = license), unlike GetLearnTimeDataSet, which sums across licenses.
            return SqlHelper.Query("License", "SELECT a.Name AS AbilityName, c.Name AS CourseName, c.Minutes, t.TotalTime,"
                + " (SELECT MAX(m.ExamMark) FROM UserExamMark m WHERE m.UserID=@u AND m.Type=3 AND m.ExamID=s.ExamID) AS ExamMark,"
                + " c.CourseID, IFNULL(s.ExamID, -1) AS ExamID, a.ID AS AbilityID, la.LicenseID AS PostID"
                + " FROM LicenseAbility la INNER JOIN Ability a ON a.ID=la.AbilityID"
                + " INNER JOIN AbilityCourse ac ON ac.AbilityID=a.ID INNER JOIN Course c ON c.CourseID=ac.CourseID"
                + " LEFT JOIN AbilitiesExamSet s ON s.ExamID=(SELECT MAX(x.ExamID) FROM AbilitiesExamSet x WHERE x.CourseID=c.CourseID)"
                + " LEFT JOIN LearnTime t ON t.UserID=@u AND t.Module=2 AND t.ModuleID=la.LicenseID AND t.CourseID=c.CourseID"
                + " WHERE la.LicenseID=@l AND a.Deleted=0 AND c.Deleted=0 ORDER BY la.ID, ac.ID",
                SqlHelper.P("@u", userId), SqlHelper.P("@l", licenseId));
        }

        /// <summary>
        /// 执照所需的能力及用户是否已达到：ID, Name, CourseNum（能力的课程数）, State（1 已达到）
        /// </summary>
        public DataSet GetLicenseforAbility(int licenseId, string userId)
        {
            // CourseNum counts only non-deleted courses. State is 1 when a non-deleted
            // AbilityAchieve row with State=1 exists for the user, otherwise 0.
            return SqlHelper.Query("Ability", "SELECT a.ID, a.Name,"
                + " (SELECT COUNT(*) FROM AbilityCourse ac INNER JOIN Course c ON c.CourseID=ac.CourseID WHERE ac.AbilityID=a.ID AND c.Deleted=0) AS CourseNum,"
                + " IF(EXISTS (SELECT 1 FROM AbilityAchieve aa WHERE aa.UserID=@u AND aa.AbilityID=a.ID AND aa.State=1 AND aa.Deleted=0), 1, 0) AS State"
                + " FROM LicenseAbility la INNER JOIN Ability a ON a.ID=la.AbilityID WHERE la.LicenseID=@l AND a.Deleted=0 ORDER BY la.ID",
                SqlHelper.P("@u", userId), SqlHelper.P("@l", licenseId));
        }
    }
}
