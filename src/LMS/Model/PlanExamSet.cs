/*
 * Settings for one plan exam: name, type, time, pass mark, retry and re-exam settings, mark and
 * set modes, answer display, exercise flag, state and per-type question totals including Cloze.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 计划考试设置（考试类别 2）
    /// </summary>
    [Serializable]
    public class PlanExamSet
    {
        public int ExamID { get; set; }
        public string ExamName { get; set; }
        public int ExamType { get; set; }
        public int ExamTime { get; set; }
        public int PassMark { get; set; }
        /// <summary>
        /// IsCanRetry, ShowAnswer and Exercise are int flags rather than bools.
        /// </summary>
        public int IsCanRetry { get; set; }
        public int ReExam { get; set; }
        public int SetMarkType { get; set; }
        public int SetType { get; set; }
        public int ShowAnswer { get; set; }
        public int Exercise { get; set; }
        public int State { get; set; }
        public int RadioButtons { get; set; }
        public int CheckBoxs { get; set; }
        public int Opinions { get; set; }
        public int Answer { get; set; }
        public int Cloze { get; set; }
    }
}
