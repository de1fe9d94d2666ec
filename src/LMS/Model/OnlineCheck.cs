/*
 * Serializable pair of a UserID and the Token string stored for that user.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 唯一登录令牌
    /// </summary>
    [Serializable]
    public class OnlineCheck
    {
        public string UserID { get; set; }
        public string Token { get; set; }
    }
}
