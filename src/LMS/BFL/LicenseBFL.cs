using LMS.DAL;

namespace LMS.BFL
{
    /// <summary>
    /// 执照
    /// </summary>
    public class LicenseBFL
    {
        public static readonly LicenseBFL Instance = new LicenseBFL();

        /// <summary>
        /// 写登录历史：用户与登录时所在的岗位
        /// </summary>
        public void WritePostHistory(string userId, string postId)
        {
            SqlHelper.Execute("INSERT INTO PostHistory (UserID, PostID, LoginTime) VALUES (@UserID, @PostID, NOW())",
                SqlHelper.P("@UserID", userId), SqlHelper.P("@PostID", postId));
        }
    }
}
