/*
 * Per-course question quantities for one plan exam, keyed by ExamNameID and CourseID; five
 * question types each carry a total plus easy, common and hard counts.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 计划考试的科目题量设置
    /// </summary>
    [Serializable]
    public class PlanExamJoinTable
    {
        public int ExamNameID { get; set; }
        public int CourseID { get; set; }
        public int RadioButtons { get; set; }
        public int RadioEasy { get; set; }
        public int RadioCommonly { get; set; }
        public int RadioHard { get; set; }
        public int CheckBoxs { get; set; }
        public int CheckEasy { get; set; }
        public int CheckCommonly { get; set; }
        public int CheckHard { get; set; }
        public int Opinions { get; set; }
        public int OpinionsEasy { get; set; }
        public int OpinionsCommonly { get; set; }
        public int OpinionsHard { get; set; }
        public int Answer { get; set; }
        public int AnswerEasy { get; set; }
        public int AnswerCommonly { get; set; }
        public int AnswerHard { get; set; }
        /// <summary>
        /// The Cloze group is what sets this table apart from the homework and interview join
        /// tables, which have only four question types.
        /// </summary>
        public int Cloze { get; set; }
        public int ClozeEasy { get; set; }
        public int ClozeCommonly { get; set; }
        public int ClozeHard { get; set; }
    }
}
