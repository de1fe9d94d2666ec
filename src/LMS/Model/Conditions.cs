/*
 * A result condition of a plan activity, with a range from GreaterEqual up to LessThan kept as
 * strings, so callers convert before comparing.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 活动结果的条件：ConditionType 1 活动通过，2 计划完成，3 共用条件；LessThan 为空表示无上限；Filter 只在页面上显示
    /// </summary>
    [Serializable]
    public class Conditions
    {
        public int? ID { get; set; }
        public int? PlanID { get; set; }
        public int? ActivityID { get; set; }
        public int? ActivityType { get; set; }
        public int? ConditionType { get; set; }
        public string GreaterEqual { get; set; }
        public string LessThan { get; set; }
        public DateTime? LastWriteTime { get; set; }
        public string Filter { get; set; }
    }
}
