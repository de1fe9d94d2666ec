/*
 * Keeps one login token per user so that a later request can be compared with the token saved at
 * the most recent login.
 */
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 唯一登录：每个用户最近一次登录的令牌
    /// </summary>
    public class OnlineCheckBFL
    {
        public static readonly OnlineCheckBFL Instance = new OnlineCheckBFL();

        /// <summary>
        /// 保存用户的令牌（已有则替换）
        /// </summary>
        public void SaveOnlineCheck(string userId, string token)
        {
            // ON DUPLICATE KEY UPDATE replaces Token and LastWriteTime when the insert hits an
            // existing unique key. Saving twice therefore leaves only the latest token.
            SqlHelper.Execute("INSERT INTO OnlineCheck (UserID, Token, LastWriteTime) VALUES (@UserID, @Token, NOW())"
                + " ON DUPLICATE KEY UPDATE Token=VALUES(Token), LastWriteTime=NOW()",
                SqlHelper.P("@UserID", userId), SqlHelper.P("@Token", token));
        }

        /// <summary>
        /// 用户的令牌，没有则为 null
        /// </summary>
        public OnlineCheck GetOnlineCheck(string userId)
        {
            return SqlHelper.Model<OnlineCheck>("SELECT UserID, Token FROM OnlineCheck WHERE UserID=@UserID", SqlHelper.P("@UserID", userId));
        }
    }
}
