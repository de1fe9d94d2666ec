/*
 * Links a plan to an activity by their ids; every field is nullable and stays null on NULL
 * columns.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 计划与活动的关系
    /// </summary>
    [Serializable]
    public class ActivityInPlan
    {
        public int? ID { get; set; }
        public int? PlanID { get; set; }
        public int? ActivityID { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
