/*
 * Carries one user's password-recovery question and answer as a serializable record; LastWriteTime
 * may be null.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 找回密码的提示问题与答案
    /// </summary>
    [Serializable]
    public class GetBackPWD
    {
        public string UserID { get; set; }
        public string Question { get; set; }
        public string Answer { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
