/*
 * Reads and updates answers to questions in the Answers table through one shared Instance. Lists
 * come back in CommentTime order with ID breaking ties. The best and adopted flags are set one
 * answer at a time and are never cleared here.
 */
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 问题的回答：IsBestAnswer 1 最佳答案，TrueAnswer 1 已采纳
    /// </summary>
    public class AnswersBFL
    {
        public static readonly AnswersBFL Instance = new AnswersBFL();

        /// <summary>
        /// strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetAnswersDS(string strWhere)
        {
            string sql = "SELECT * FROM Answers";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("Answers", sql + " ORDER BY CommentTime, ID");
        }

        /// <summary>
        /// 问题的最佳答案，没有则为 null
        /// </summary>
        public DataRow GetBestAnswerInfo(string questionID)
        {
            DataTable dt = SqlHelper.Query("Answers", "SELECT * FROM Answers WHERE QuestionID=@qid AND IsBestAnswer=1", SqlHelper.P("@qid", questionID)).Tables[0];
            // Only the first row is returned, and with no ORDER BY the database decides which one
            // that is when several answers carry the flag.
            return dt.Rows.Count == 0 ? null : dt.Rows[0];
        }

        /// <summary>
        /// 问题已采纳的回答
        /// </summary>
        public DataSet GetTrueAnswer(int questionID)
        {
            return SqlHelper.Query("Answers", "SELECT * FROM Answers WHERE QuestionID=@qid AND TrueAnswer=1 ORDER BY CommentTime, ID", SqlHelper.P("@qid", questionID));
        }

        public void SetBestAnswer(string answerID)
        {
            // Other answers to the same question keep their flag, so more than one answer can be
            // marked best, and GetBestAnswerInfo then returns just one of them.
            SqlHelper.Execute("UPDATE Answers SET IsBestAnswer=1 WHERE ID=@id", SqlHelper.P("@id", answerID));
        }

        public void SetTrueAnswer(int answerID)
        {
            SqlHelper.Execute("UPDATE Answers SET TrueAnswer=1 WHERE ID=@id", SqlHelper.P("@id", answerID));
        }

        public void AddAnswers(Answers model)
        {
            // CommentTime comes from the database clock rather than the model, and IsBestAnswer
            // and TrueAnswer are not in the column list, so they take the table's defaults.
            SqlHelper.Execute("INSERT INTO Answers (QuestionID, UserID, UserName, Content, CommentTime) VALUES (@qid, @uid, @uname, @content, NOW())",
                SqlHelper.P("@qid", model.QuestionID), SqlHelper.P("@uid", model.UserID), SqlHelper.P("@uname", model.UserName), SqlHelper.P("@content", model.Content));
        }
    }
}
