/*
 * Settings of a stand-alone exam: open window, time limit, pass mark, switches and total question
 * counts per type; AloneExamSetJoinTable carries per-course counts with difficulty splits.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 单独考试设置（考试类别 4）
    /// </summary>
    [Serializable]
    public class AloneExamSet
    {
        public int ExamID { get; set; }
        public string ExamName { get; set; }
        public int ExamType { get; set; }
        public int ExamTime { get; set; }
        /// <summary>
        /// StartTime and EndTime are non-nullable, so a NULL column leaves DateTime.MinValue.
        /// </summary>
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public int PassMark { get; set; }
        public int IsCanRetry { get; set; }
        public int ReExam { get; set; }
        public int SetMarkType { get; set; }
        public int SetType { get; set; }
        public int ShowAnswer { get; set; }
        public int Exercise { get; set; }
        public int RadioButtons { get; set; }
        public int CheckBoxs { get; set; }
        public int Opinions { get; set; }
        public int Answer { get; set; }
        public int Cloze { get; set; }
    }
}
