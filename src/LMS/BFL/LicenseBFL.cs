using System.Data;
using LMS.DAL;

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
            SqlHelper.Execute("INSERT INTO PostHistory (UserID, PostID, LoginTime) VALUES (@UserID, @PostID, NOW())",
                SqlHelper.P("@UserID", userId), SqlHelper.P("@PostID", postId));
        }

        /// <summary>
        /// 用户学过但学时未满的课程：Type（1 单独课程、2 岗位执照、3 培训计划）, Name, Minutes, TotalTime, CourseID, ModuleID
        /// </summary>
        public DataSet GetCourseLearnTime(string userId)
        {
            return SqlHelper.Query("LearnTime", "SELECT t.Module AS Type, c.Name, c.Minutes, t.TotalTime, t.CourseID, t.ModuleID"
                + " FROM LearnTime t JOIN Course c ON c.CourseID=t.CourseID"
                + " WHERE t.UserID=@UserID AND t.TotalTime<c.Minutes AND c.Deleted=0 ORDER BY t.LastWriteTime DESC",
                SqlHelper.P("@UserID", userId));
        }

        /// <summary>
        /// 课程满意度：Name, count（评分之和）；orderBy 为调用方给的 order by 子句（可空）
        /// </summary>
        public DataSet GetSurveyForCourse(string orderBy)
        {
            return SqlHelper.Query("SurveyForCourse", "SELECT c.Name, SUM(s.Degree) AS count FROM SatisfactionDegree s JOIN Course c ON c.CourseID=s.ObjectID"
                + " WHERE s.ObjectType=1 AND c.Deleted=0 GROUP BY c.CourseID, c.Name " + orderBy);
        }
    

        /// <summary>
        /// strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetLicenseDS(string strWhere)
        {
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
            return SqlHelper.Count("SELECT COUNT(*) FROM UserLicense WHERE UserID=@u AND LicenseID=@l", SqlHelper.P("@u", userId), SqlHelper.P("@l", licenseId));
        }

        /// <summary>
        /// 用户已获得的执照：ID, Name（按颁发先后）
        /// </summary>
        public DataSet GetMyLicenseY(string userId)
        {
            return SqlHelper.Query("License", "SELECT l.ID, l.Name FROM UserLicense u INNER JOIN License l ON l.ID=u.LicenseID"
                + " WHERE u.UserID=@u AND l.Deleted=0 ORDER BY u.IssueTime, u.ID", SqlHelper.P("@u", userId));
        }
    }
}
