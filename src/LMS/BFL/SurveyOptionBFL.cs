/*
 * Reads SurveyOption rows by raw condition text and rewrites a subject's per-option count string,
 * both through SqlHelper.
 */
using System.Data;
using LMS.DAL;

namespace LMS.BFL
{
    /// <summary>
    /// 调查问题的选项及各选项被选次数
    /// </summary>
    public class SurveyOptionBFL
    {
        public static readonly SurveyOptionBFL Instance = new SurveyOptionBFL();

        /// <summary>
        /// strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetSurveyOptionDS(string strWhere)
        {
            string sql = "SELECT * FROM SurveyOption";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("SurveyOption", sql);
        }

        /// <summary>
        /// 写入问题的选项次数（"A&amp;3|B&amp;5|"）
        /// </summary>
        public void UpdateSurevyZo(int subjectId, string times)
        {
            // Replaces the whole times text of every option row with this SubjectID rather than
            // adding to it, so the caller builds the full string; LastWriteTime comes from the
            // database clock.
            SqlHelper.Execute("UPDATE SurveyOption SET times=@times, LastWriteTime=NOW() WHERE SubjectID=@id", SqlHelper.P("@times", times), SqlHelper.P("@id", subjectId));
        }
    }
}
