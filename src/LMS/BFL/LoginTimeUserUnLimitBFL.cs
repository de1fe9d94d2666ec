/*
 * Manages users exempt from login time limits in LoginTimeUserUnLimit: filtered and paged reads,
 * insert, and delete by ID.
 */
using System.Data;
using LMS.DAL;

namespace LMS.BFL
{
    /// <summary>
    /// 不受登录时间限制的用户
    /// </summary>
    public class LoginTimeUserUnLimitBFL
    {
        public static readonly LoginTimeUserUnLimitBFL Instance = new LoginTimeUserUnLimitBFL();

        /// <summary>
        /// strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetLoginTimeUserUnLimitDS(string strWhere)
        {
            string sql = "SELECT * FROM LoginTimeUserUnLimit";
            // A null strWhere throws at Trim; whitespace-only text means no filter.
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("LoginTimeUserUnLimit", sql);
        }
    

        /// <summary>
        /// 分页列表（strWhere 以 and 开头，pageIndex 从 1 起）：id, userid, LastWriteTime
        /// </summary>
        public DataTable GettLoginTimeUserUnLimitArray(string strWhere, int pageSize, int pageIndex, out int total, out int pageCount)
        {
            // Columns are aliased to lower-case id and userid, and the highest ID comes first.
            // Only the second table of the page result is returned; the counts come back through
            // the out parameters.
            return SqlHelper.Page("LoginTimeUserUnLimit", "SELECT ID AS id, UserID AS userid, LastWriteTime", " FROM LoginTimeUserUnLimit WHERE 1=1 " + strWhere,
                " ORDER BY ID DESC", pageSize, pageIndex, out total, out pageCount).Tables[1];
        }

        public void AddLoginTimeUserUnLimit(LMS.Model.LoginTimeUserUnLimit model)
        {
            // LastWriteTime is stored from the model as given.
            SqlHelper.Execute("INSERT INTO LoginTimeUserUnLimit (UserID, LastWriteTime) VALUES (@UserID, @LastWriteTime)",
                SqlHelper.P("@UserID", model.UserID), SqlHelper.P("@LastWriteTime", model.LastWriteTime));
        }

        public void DeleteLoginTimeUserUnLimit(int id)
        {
            SqlHelper.Execute("DELETE FROM LoginTimeUserUnLimit WHERE ID=@id", SqlHelper.P("@id", id));
        }
    }
}
