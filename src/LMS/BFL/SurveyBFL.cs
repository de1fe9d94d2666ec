using System.Data;
using LMS.DAL;

namespace LMS.BFL
{
    /// <summary>
    /// 调查问卷
    /// </summary>
    public class SurveyBFL
    {
        public static readonly SurveyBFL Instance = new SurveyBFL();

        /// <summary>
        /// strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetSurveyDS(string strWhere)
        {
            string sql = "SELECT * FROM Survey";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("Survey", sql);
        }
    }
}
