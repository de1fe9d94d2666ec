/*
 * Per-course question quantities for one homework, one row per HomeWorkID and CourseID pair,
 * covering four question types.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 作业的科目题量设置（无填空题）
    /// </summary>
    [Serializable]
    public class HomeWorkSetJoinTable
    {
        public int HomeWorkID { get; set; }
        public int CourseID { get; set; }
        /// <summary>
        /// Each type's total field is followed by its easy, common and hard counts; nothing in this
        /// class checks that those three add up to the total.
        /// </summary>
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
    }
}
