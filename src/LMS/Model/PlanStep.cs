using System;

namespace LMS.Model
{
    /// <summary>
    /// 线型计划的步骤（Plan_Step）
    /// </summary>
    [Serializable]
    public class PlanStep
    {
        /// <summary>
        /// One step of a linear plan, identified by a string ID and ordered within PlanId by sort;
        /// the remaining ints link the step's activity and condition settings.
        /// </summary>
        public string ID { get; set; }
        public int? PlanId { get; set; }
        public string LineCode { get; set; }
        public string LineName { get; set; }
        public int? sort { get; set; }
        public int? StepActivity { get; set; }
        public int? StepConditionId { get; set; }
        public int? StepConitionSetId { get; set; }
    }
}
