/*
 * A user's application to a course with reason and time, followed by the audit result, auditor,
 * time and cause; all fields are nullable.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 课程申请：AuditID 0 未审核，1 通过，2 未通过
    /// </summary>
    [Serializable]
    public class ApplyCourse
    {
        public int? ID { get; set; }
        public string ApplierID { get; set; }
        public int? ApplyCourseID { get; set; }
        public string ApplyCourseAetiology { get; set; }
        public DateTime? ApplyTime { get; set; }
        public int? AuditID { get; set; }
        public string AuditerID { get; set; }
        public DateTime? AuditTime { get; set; }
        public string AuditCause { get; set; }
        /// <summary>
        /// Deleted is an int flag; ToModel converts it as Int32, since only bool properties get the
        /// non-zero test.
        /// </summary>
        public int? Deleted { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
