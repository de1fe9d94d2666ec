/*
 * Saves survey answers, one row per user per question, and reads them back or lists the distinct
 * users who answered. Both readers take an optional bare condition that is placed after WHERE, and
 * neither sets a row order.
 */
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 调查的回答（每人每题一行）
    /// </summary>
    public class SurveyAnswersBFL
    {
        public static readonly SurveyAnswersBFL Instance = new SurveyAnswersBFL();

        /// <summary>
        /// strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetSurveyAnswersDS(string strWhere)
        {
            string sql = "SELECT * FROM SurveyAnswers";
            // Blank strWhere reads every answer and a null throws on Trim; with no ORDER BY, rows
            // come in whatever order the database returns.
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("SurveyAnswers", sql);
        }

        /// <summary>
        /// 回答过的用户（不重复的 userid）
        /// </summary>
        public DataSet GetSurveyUserid(string strWhere)
        {
            // The condition applies before rows are collapsed, so "SurveyID=3" lists each person
            // who answered that survey once, however many questions they answered.
            string sql = "SELECT DISTINCT userid FROM SurveyAnswers";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("SurveyAnswers", sql);
        }

        public void AddSurveyAnswers(SurveyAnswers model)
        {
            // Every value comes from the model as it is; LastWriteTime gets no default here.
            SqlHelper.Execute("INSERT INTO SurveyAnswers (SurveyID, SubjectID, userid, Answers, LastWriteTime) VALUES (@SurveyID, @SubjectID, @userid, @Answers, @LastWriteTime)",
                SqlHelper.P("@SurveyID", model.SurveyID), SqlHelper.P("@SubjectID", model.SubjectID), SqlHelper.P("@userid", model.userid),
                SqlHelper.P("@Answers", model.Answers), SqlHelper.P("@LastWriteTime", model.LastWriteTime));
        }
    }
}
