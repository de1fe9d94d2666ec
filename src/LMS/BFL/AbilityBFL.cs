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
            return SqlHelper.Count("SELECT COUNT(*) FROM AbilityCourse WHERE CourseID=@c AND AbilityID=@a",
                SqlHelper.P("@c", courseId), SqlHelper.P("@a", abilityId)) > 0;
        }
    

        /// <summary>
        /// 在用的能力（按 ID）及用户是否已达到：Name, states（1 已达到）
        /// </summary>
        public DataTable GetAbilityDT(string userId)
        {
            return SqlHelper.Query("Ability", "SELECT a.Name, IFNULL(MAX(aa.State), 0) AS states FROM Ability a"
                + " LEFT JOIN AbilityAchieve aa ON aa.AbilityID=a.ID AND aa.UserID=@u AND aa.Deleted=0"
                + " WHERE a.States=1 AND a.Deleted=0 GROUP BY a.ID, a.Name ORDER BY a.ID", SqlHelper.P("@u", userId)).Tables[0];
        }

        /// <summary>
        /// 用户已达到的能力：ID, name
        /// </summary>
        public DataSet GetAllAbilityByUserID(string userId)
        {
            return SqlHelper.Query("Ability", "SELECT a.ID, a.Name AS name FROM AbilityAchieve aa INNER JOIN Ability a ON a.ID=aa.AbilityID"
                + " WHERE aa.UserID=@u AND aa.State=1 AND aa.Deleted=0 AND a.Deleted=0 ORDER BY aa.ID", SqlHelper.P("@u", userId));
        }
    }
}
