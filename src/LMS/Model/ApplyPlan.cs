/*
 * A user's application to a plan with type, reason and time, followed by the audit fields; all are
 * nullable.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 计划申请：IsPass 0 未审核，1 通过，2 未通过
    /// </summary>
    [Serializable]
    public class ApplyPlan
    {
        public int? ApplyID { get; set; }
        public int? PlanID { get; set; }
        public string UserID { get; set; }
        public int? ApplyType { get; set; }
        public DateTime? ApplyTime { get; set; }
        public string ApplyTrainAetiology { get; set; }
        /// <summary>
        /// IsPass is int?, not bool?, so ToModel copies its code 0, 1 or 2 as it is instead of
        /// folding non-zero to true.
        /// </summary>
        public int? IsPass { get; set; }
        public string AuditerID { get; set; }
        public DateTime? AuditTime { get; set; }
        public string AuditCause { get; set; }
        public int? Deleted { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
