using System.Data;
using LMS.DAL;

namespace LMS.BFL
{
    /// <summary>
    /// 培训计划
    /// </summary>
    public class PlanBFL
    {
        public static readonly PlanBFL Instance = new PlanBFL();

        /// <summary>
        /// strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetPlanDS(string strWhere)
        {
            string sql = "SELECT * FROM Plan";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("Plan", sql);
        }
    }
}
