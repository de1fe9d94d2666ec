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
    }
}
