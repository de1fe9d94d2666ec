/*
 * Records whether a user has reached an ability; nullable fields stay null when ToModel meets a
 * NULL column.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 能力达成：State 1 为已达到
    /// </summary>
    [Serializable]
    public class AbilityAchieve
    {
        public string UserID { get; set; }
        public int? AbilityID { get; set; }
        public int? State { get; set; }
        public int? Deleted { get; set; }
        public string Remark { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
