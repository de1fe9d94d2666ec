/*
 * Keeps one satisfaction rating per user per object and totals the ratings a course has received.
 * GetUserCount tells a caller whether to insert a new rating with AddSatisfactionDegree or change
 * one with UpdateDegree. Both of those bind the same five values through Parameters, which also
 * fills in a missing time. GetSumDegreeOfCourse adds up Degree for ObjectType 1 within an optional
 * date range.
 */
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 满意度评价：每个用户对每个对象一条
    /// </summary>
    public class SatisfactionDegreeBFL
    {
        public static readonly SatisfactionDegreeBFL Instance = new SatisfactionDegreeBFL();

        public int GetUserCount(string userId, int objectType, int objectId)
        {
            // Returns 0 when the user has not yet rated this object; a non-zero count means
            // UpdateDegree is the call to use.
            return SqlHelper.Count("SELECT COUNT(*) FROM SatisfactionDegree WHERE UserID=@UserID AND ObjectType=@ObjectType AND ObjectID=@ObjectID",
                SqlHelper.P("@UserID", userId), SqlHelper.P("@ObjectType", objectType), SqlHelper.P("@ObjectID", objectId));
        }

        public void AddSatisfactionDegree(SatisfactionDegree model)
        {
            SqlHelper.Execute("INSERT INTO SatisfactionDegree (UserID, ObjectType, ObjectID, Degree, LastWriteTime) VALUES (@UserID, @ObjectType, @ObjectID, @Degree, @LastWriteTime)",
                Parameters(model));
        }

        /// <summary>
        /// 按用户、对象类型与对象改评价
        /// </summary>
        public void UpdateDegree(SatisfactionDegree model)
        {
            // UserID, ObjectType and ObjectID only pick the row; Degree and LastWriteTime are the
            // only columns changed.
            SqlHelper.Execute("UPDATE SatisfactionDegree SET Degree=@Degree, LastWriteTime=@LastWriteTime WHERE UserID=@UserID AND ObjectType=@ObjectType AND ObjectID=@ObjectID",
                Parameters(model));
        }

        /// <summary>
        /// 课程（ObjectType 1）所得评价之和；起止日期（含）为空则不限
        /// </summary>
        public int GetSumDegreeOfCourse(string courseId, string startDate, string endDate)
        {
            // IFNULL makes a course with no ratings return 0 instead of null.
            string sql = "SELECT IFNULL(SUM(Degree), 0) FROM SatisfactionDegree WHERE ObjectType=1 AND ObjectID=@c";
            if (startDate.Trim() != "")
            {
                sql += " AND DATE(LastWriteTime)>=@s";
            }
            if (endDate.Trim() != "")
            {
                sql += " AND DATE(LastWriteTime)<=@e";
            }
            // Both dates are bound every time, but only the clauses added above use them; DATE()
            // drops the time of day, so a rating written late on the end date still counts.
            return SqlHelper.Count(sql, SqlHelper.P("@c", courseId), SqlHelper.P("@s", startDate.Trim()), SqlHelper.P("@e", endDate.Trim()));
        }

        private static MySqlConnector.MySqlParameter[] Parameters(SatisfactionDegree model)
        {
            // A null LastWriteTime becomes the current local time, so inserts and updates stamp
            // the moment of the call.
            return new MySqlConnector.MySqlParameter[]
            {
                SqlHelper.P("@UserID", model.UserID), SqlHelper.P("@ObjectType", model.ObjectType), SqlHelper.P("@ObjectID", model.ObjectID),
                SqlHelper.P("@Degree", model.Degree), SqlHelper.P("@LastWriteTime", model.LastWriteTime ?? System.DateTime.Now)
            };
        }
    }
}
