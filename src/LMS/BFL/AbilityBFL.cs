/*
 * Read queries about abilities, the abilities a user has reached, and a ranking of users by
 * abilities reached. A reached ability is an AbilityAchieve row with State 1 and Deleted 0 joined
 * to an undeleted Ability. The per-user history queries order those rows by LastWriteTime, then by
 * record ID, so the earliest reached come first.
 */
using System.Data;
using LMS.DAL;

namespace LMS.BFL
{
    /// <summary>
    /// 能力
    /// </summary>
    public class AbilityBFL
    {
        public static readonly AbilityBFL Instance = new AbilityBFL();

        /// <summary>
        /// strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetAbilityDS(string strWhere)
        {
            string sql = "SELECT * FROM Ability";
            // strWhere must not be null; blank or whitespace-only text returns every row.
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("Ability", sql);
        }

        /// <summary>
        /// 课程是否属于该能力
        /// </summary>
        public bool CheckCourse(string courseId, string abilityId)
        {
            // Both ids are bound as parameters. Several link rows for the same pair still give
            // true.
            return SqlHelper.Count("SELECT COUNT(*) FROM AbilityCourse WHERE CourseID=@c AND AbilityID=@a",
                SqlHelper.P("@c", courseId), SqlHelper.P("@a", abilityId)) > 0;
        }
    

        /// <summary>
        /// 在用的能力（按 ID）及用户是否已达到：Name, states（1 已达到）
        /// </summary>
        public DataTable GetAbilityDT(string userId)
        {
            // The LEFT JOIN keeps abilities the user has no record for. MAX over State, wrapped in
            // IFNULL, gives 0 for them and 1 if any live record has State 1.
            return SqlHelper.Query("Ability", "SELECT a.Name, IFNULL(MAX(aa.State), 0) AS states FROM Ability a"
                + " LEFT JOIN AbilityAchieve aa ON aa.AbilityID=a.ID AND aa.UserID=@u AND aa.Deleted=0"
                + " WHERE a.States=1 AND a.Deleted=0 GROUP BY a.ID, a.Name ORDER BY a.ID", SqlHelper.P("@u", userId)).Tables[0];
        }

        /// <summary>
        /// 用户已达到的能力：ID, name
        /// </summary>
        public DataSet GetAllAbilityByUserID(string userId)
        {
            // Ordered by record ID rather than by time, unlike the queries below.
            return SqlHelper.Query("Ability", "SELECT a.ID, a.Name AS name FROM AbilityAchieve aa INNER JOIN Ability a ON a.ID=aa.AbilityID"
                + " WHERE aa.UserID=@u AND aa.State=1 AND aa.Deleted=0 AND a.Deleted=0 ORDER BY aa.ID", SqlHelper.P("@u", userId));
        }

        /// <summary>
        /// 用户已达到的能力：ID、Name、Descrip、LastWriteTime（达到的时间）
        /// </summary>
        public DataSet AbilityName(string userId)
        {
            return SqlHelper.Query("Ability", "SELECT a.ID, a.Name, a.Descrip, aa.LastWriteTime FROM AbilityAchieve aa INNER JOIN Ability a ON a.ID=aa.AbilityID"
                + " WHERE aa.UserID=@u AND aa.State=1 AND aa.Deleted=0 AND a.Deleted=0 ORDER BY aa.LastWriteTime, aa.ID", SqlHelper.P("@u", userId));
        }

        /// <summary>
        /// 用户每达到一项能力一行，先达到的在前：date（达到的日期 yyyy-MM-dd）、Name
        /// </summary>
        public DataSet SelectAbilityGetByID(string userId)
        {
            // The date is formatted as year-month-day text, so the time of day is dropped.
            return SqlHelper.Query("Ability", "SELECT DATE_FORMAT(aa.LastWriteTime, '%Y-%m-%d') AS date, a.Name FROM AbilityAchieve aa INNER JOIN Ability a ON a.ID=aa.AbilityID"
                + " WHERE aa.UserID=@u AND aa.State=1 AND aa.Deleted=0 AND a.Deleted=0 ORDER BY aa.LastWriteTime, aa.ID", SqlHelper.P("@u", userId));
        }

        /// <summary>
        /// 用户各月达到的能力数：month（yyyy-MM）、num
        /// </summary>
        public DataSet SelectAbilityTrendByID(string userId)
        {
            // Months in which nothing was reached produce no row. The yyyy-MM text sorts in
            // calendar order.
            return SqlHelper.Query("Ability", "SELECT DATE_FORMAT(aa.LastWriteTime, '%Y-%m') AS month, COUNT(*) AS num FROM AbilityAchieve aa INNER JOIN Ability a ON a.ID=aa.AbilityID"
                + " WHERE aa.UserID=@u AND aa.State=1 AND aa.Deleted=0 AND a.Deleted=0 GROUP BY DATE_FORMAT(aa.LastWriteTime, '%Y-%m') ORDER BY month", SqlHelper.P("@u", userId));
        }

        /// <summary>
        /// 达到能力最多的用户排名：UserID, Num，多的在前；top 为 " top 5 " 之类（取前 5 名），空白则全部
        /// </summary>
        public DataSet SelectAbilityGetTop5(string top)
        {
            string limit = "";
            if (top.Trim() != "")
            {
                // Drops the first three characters of the trimmed text and parses the rest. For
                // example, " top 5 " trims to "top 5", Substring(3) gives " 5", and that parses as
                // 5 to make LIMIT 5. Text in any other shape throws.
                limit = " LIMIT " + int.Parse(top.Trim().Substring(3));
            }
            return SqlHelper.Query("AbilityAchieve", "SELECT UserID, COUNT(*) AS Num FROM AbilityAchieve WHERE State=1 AND Deleted=0 GROUP BY UserID ORDER BY COUNT(*) DESC" + limit);
        }
    }
}
