/*
 * Adds supplementary text to a question and lists those additions.
 */
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 问题补充
    /// </summary>
    public class QuestionAdditionBFL
    {
        public static readonly QuestionAdditionBFL Instance = new QuestionAdditionBFL();

        public void AddQuestionAddition(QuestionAddition model)
        {
            // Only QuestionID and Content are written; every other column takes its database
            // default.
            SqlHelper.Execute("INSERT INTO QuestionAddition (QuestionID, Content) VALUES (@qid, @content)",
                SqlHelper.P("@qid", model.QuestionID), SqlHelper.P("@content", model.Content));
        }

        /// <summary>
        /// strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetQuestionAdditionDS(string strWhere)
        {
            string sql = "SELECT * FROM QuestionAddition";
            // strWhere is a bare condition placed after " WHERE "; empty or blank text lists all
            // additions, and a null throws on Trim; rows come back in ID order.
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("QuestionAddition", sql + " ORDER BY ID");
        }
    }
}
