/*
 * One activity of a plan; Type decides which kind of setting ActivityID points at, so the two are
 * read together.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 计划的活动：Type 1 学习，2 考试，3 作业，4 线下；ActivityID 为课程、计划考试设置或作业设置的ID（0 未配置）
    /// </summary>
    [Serializable]
    public class Activity
    {
        public int? ID { get; set; }
        public int? PlanID { get; set; }
        public string Name { get; set; }
        public int? Type { get; set; }
        public int? ActivityID { get; set; }
        public int? SetID { get; set; }
        public int? Deleted { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
