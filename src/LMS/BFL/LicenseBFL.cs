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
    }
}
