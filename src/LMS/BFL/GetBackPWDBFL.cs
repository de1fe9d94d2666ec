/*
 * Stores and checks the question-and-answer pairs a user sets for getting back a password. One
 * shared instance runs a single parameterized statement per method through SqlHelper against the
 * GetBackPWD table. A caller can see whether a user has any pair, add a pair, and then verify a
 * submitted pair by matching all three values.
 */
using System.Collections.Generic;
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 找回密码：用户设置的提示问题与答案
    /// </summary>
    public class GetBackPWDBFL
    {
        /// <summary>
        /// The class holds no fields besides this one, so the single static instance can be shared
        /// by every caller.
        /// </summary>
        public static readonly GetBackPWDBFL Instance = new GetBackPWDBFL();

        /// <summary>
        /// 用户已设置的提示问题（没有设置则无行）
        /// </summary>
        public DataSet GetAnswerCountByID(string userId)
        {
            return SqlHelper.Query("GetBackPWD", "SELECT * FROM GetBackPWD WHERE UserID=@UserID", SqlHelper.P("@UserID", userId));
        }

        public void AddGetBackPWD(GetBackPWD model)
        {
            SqlHelper.Execute("INSERT INTO GetBackPWD (UserID, Question, Answer, LastWriteTime) VALUES (@UserID, @Question, @Answer, @LastWriteTime)",
                SqlHelper.P("@UserID", model.UserID), SqlHelper.P("@Question", model.Question), SqlHelper.P("@Answer", model.Answer),
                SqlHelper.P("@LastWriteTime", model.LastWriteTime));
        }

        /// <summary>
        /// 问题与答案都相符的记录（答错则无）
        /// </summary>
        public IList<GetBackPWD> GetUserInfo(string userId, string question, string answer)
        {
            // User, question and answer must all match in the same row; a wrong question or a
            // wrong answer both yield an empty list.
            return SqlHelper.List<GetBackPWD>("SELECT UserID, Question, Answer, LastWriteTime FROM GetBackPWD WHERE UserID=@UserID AND Question=@Question AND Answer=@Answer",
                SqlHelper.P("@UserID", userId), SqlHelper.P("@Question", question), SqlHelper.P("@Answer", answer));
        }
    }
}
