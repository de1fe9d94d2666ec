/*
 * Reads the career plan a user chose and the licenses each plan holds, marking which of those
 * licenses the user already has.
 */
using System.Data;
using LMS.DAL;

namespace LMS.BFL
{
    /// <summary>
    /// 职业规划
    /// </summary>
    public class ProgrammingBFL
    {
        public static readonly ProgrammingBFL Instance = new ProgrammingBFL();

        /// <summary>
        /// 用户选择的职业规划：ID, Name, Descrip（未选择则无行）
        /// </summary>
        public DataSet GetPro(string userId)
        {
            // Inner join, so only choices whose Programming row exists come back; a user with
            // several UserProgramming rows gets several rows.
            return SqlHelper.Query("Programming", "SELECT p.ID, p.Name, p.Descrip FROM UserProgramming u INNER JOIN Programming p ON p.ID=u.ProgrammingID"
                + " WHERE u.UserID=@u", SqlHelper.P("@u", userId));
        }

        /// <summary>
        /// 职业规划中的执照：ID, Name, State（1 为用户已获得）；postId 不参与筛选
        /// </summary>
        public DataTable GetLicenseForProgramming(int programmingId, string postId, string userId)
        {
            // EXISTS gives State 1 even if the user holds the same license in several rows;
            // deleted licenses are dropped and rows follow pl.ID.
            return SqlHelper.Query("License", "SELECT l.ID, l.Name, IF(EXISTS (SELECT 1 FROM UserLicense u WHERE u.UserID=@u AND u.LicenseID=l.ID), 1, 0) AS State"
                + " FROM ProgrammingLicense pl INNER JOIN License l ON l.ID=pl.LicenseID"
                + " WHERE pl.ProgrammingID=@p AND l.Deleted=0 ORDER BY pl.ID", SqlHelper.P("@p", programmingId), SqlHelper.P("@u", userId)).Tables[0];
        }
    }
}
