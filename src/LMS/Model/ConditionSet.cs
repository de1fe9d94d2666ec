/*
 * The entry condition of one plan activity, kept as a single string of condition ids; no parsing
 * happens here.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 活动的进入条件：条件ID以 $（并且）和 |（或者）相连，如 "12$13|14"
    /// </summary>
    [Serializable]
    public class ConditionSet
    {
        public int? ID { get; set; }
        public int? PlanID { get; set; }
        public int? ActivityID { get; set; }
        public string Condition { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
