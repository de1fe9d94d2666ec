/*
 * A training plan row holding type, name, description, validity window, application settings,
 * state, step mode and a Deleted flag, every field nullable.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 培训计划：BeginTime 2000-01-01、EndTime 2100-01-01 表示无时效性；ApplyNum 0 不限人数；StepType 1 松散，2 线性，3 自定义
    /// </summary>
    [Serializable]
    public class Plan
    {
        public int? PlanID { get; set; }
        public int? TypeID { get; set; }
        public string PlanName { get; set; }
        public string Descrip { get; set; }
        public DateTime? BeginTime { get; set; }
        public DateTime? EndTime { get; set; }
        public int? IsCanApply { get; set; }
        /// <summary>
        /// ApplyNum caps the number of applicants, and 0 is the no-limit value, so a capacity check
        /// must not read 0 as full.
        /// </summary>
        public int? ApplyNum { get; set; }
        public int? State { get; set; }
        public int? StepType { get; set; }
        public int? Deleted { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
