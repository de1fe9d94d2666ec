/*
 * Stores comments on knowledge items and lets a reply be added later. AddComment inserts a comment
 * without a reply, UpdateComment sets Reply by ID, and GetCommentDS lists comments in ascending ID
 * order, oldest first.
 */
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 知识评论与作者回复
    /// </summary>
    public class CommentBFL
    {
        public static readonly CommentBFL Instance = new CommentBFL();

        /// <summary>
        /// strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetCommentDS(string strWhere)
        {
            string sql = "SELECT * FROM Comment";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("Comment", sql + " ORDER BY ID");
        }

        public void AddComment(Comment model)
        {
            SqlHelper.Execute("INSERT INTO Comment (KnowledgeID, Type, UserID, UserName, Content) VALUES (@kid, @type, @uid, @uname, @content)",
                SqlHelper.P("@kid", model.KnowledgeID), SqlHelper.P("@type", model.Type), SqlHelper.P("@uid", model.UserID),
                SqlHelper.P("@uname", model.UserName), SqlHelper.P("@content", model.Content));
        }

        /// <summary>
        /// 写入回复
        /// </summary>
        public void UpdateComment(Comment model)
        {
            // Only Reply changes; an ID that matches no row updates nothing.
            SqlHelper.Execute("UPDATE Comment SET Reply=@reply WHERE ID=@id", SqlHelper.P("@reply", model.Reply), SqlHelper.P("@id", model.ID));
        }
    }
}
