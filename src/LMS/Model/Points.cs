/*
 * A user's points total, with UserName carried beside UserID; Point may be null.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 积分
    /// </summary>
    [Serializable]
    public class Points
    {
        public string UserID { get; set; }
        public string UserName { get; set; }
        public int? Point { get; set; }
    }
}
