/*
 * Each row names one UserID exempt from the login-time limit, with its LastWriteTime.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 不受登录时间限制的用户
    /// </summary>
    [Serializable]
    public class LoginTimeUserUnLimit
    {
        public string UserID { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
