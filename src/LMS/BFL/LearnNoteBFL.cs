/*
 * Learning notes in LearnNote: add, update, delete and fetch by ID, the courses a user has written
 * notes for, and a paged note list that carries each note's course name from Course.
 */
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 学习笔记
    /// </summary>
    public class LearnNoteBFL
    {
        public static readonly LearnNoteBFL Instance = new LearnNoteBFL();

        /// <summary>
        /// 笔记与其课程名，别名 l（条件写 l.CourseID 或 CourseID 都可）
        /// </summary>
        private const string Notes = "(SELECT n.ID, n.CourseID, n.UserID, n.Contents, n.LastWriteTime, c.Name"
            + " FROM LearnNote n JOIN Course c ON c.CourseID=n.CourseID) l";

        public void AddLearnNote(LearnNote model)
        {
            // A null LastWriteTime falls back to the application server's clock, not the
            // database's NOW().
            SqlHelper.Execute("INSERT INTO LearnNote (CourseID, UserID, Contents, LastWriteTime) VALUES (@CourseID, @UserID, @Contents, @LastWriteTime)",
                SqlHelper.P("@CourseID", model.CourseID), SqlHelper.P("@UserID", model.UserID), SqlHelper.P("@Contents", model.Contents),
                SqlHelper.P("@LastWriteTime", model.LastWriteTime ?? System.DateTime.Now));
        }

        public void UpdateLearnNote(LearnNote model)
        {
            // Every column is rewritten, so the model must carry CourseID and UserID as well, not
            // only the changed Contents.
            SqlHelper.Execute("UPDATE LearnNote SET CourseID=@CourseID, UserID=@UserID, Contents=@Contents, LastWriteTime=@LastWriteTime WHERE ID=@ID",
                SqlHelper.P("@ID", model.ID), SqlHelper.P("@CourseID", model.CourseID), SqlHelper.P("@UserID", model.UserID),
                SqlHelper.P("@Contents", model.Contents), SqlHelper.P("@LastWriteTime", model.LastWriteTime ?? System.DateTime.Now));
        }

        public void DeleteLearnNote(int id)
        {
            SqlHelper.Execute("DELETE FROM LearnNote WHERE ID=@ID", SqlHelper.P("@ID", id));
        }

        public LearnNote GetLearnNote(int id)
        {
            return SqlHelper.Model<LearnNote>("SELECT * FROM LearnNote WHERE ID=@ID", SqlHelper.P("@ID", id));
        }

        /// <summary>
        /// 用户记过笔记的课程：CourseID, Name
        /// </summary>
        public DataSet SelectLearnfo(string userId)
        {
            // DISTINCT reduces many notes on one course to one row. The inner join drops notes
            // whose course row is missing.
            return SqlHelper.Query("LearnNote", "SELECT DISTINCT c.CourseID, c.Name FROM LearnNote n JOIN Course c ON c.CourseID=n.CourseID"
                + " WHERE n.UserID=@UserID ORDER BY c.CourseID", SqlHelper.P("@UserID", userId));
        }

        /// <summary>
        /// 分页的笔记（新的在前），strWhere 以 " and ..." 接在条件后：total 为条数，pageCount 为页数
        /// </summary>
        public DataTable GetLearnList(string strWhere, int pageSize, int pageIndex, out int total, out int pageCount)
        {
            // Notes is a derived table aliased l, so strWhere may name l.CourseID or the bare
            // column. Ordering by ID after LastWriteTime keeps ties stable across pages. Only the
            // second table of the page result is returned; the counts come back through the out
            // parameters.
            return SqlHelper.Page("LearnNote", "SELECT *", " FROM " + Notes + " WHERE 1=1" + strWhere, " ORDER BY LastWriteTime DESC, ID DESC",
                pageSize, pageIndex, out total, out pageCount).Tables[1];
        }
    }
}
