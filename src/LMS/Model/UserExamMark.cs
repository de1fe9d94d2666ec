/*
 * One candidate's result for one exam: score, sitting time, pass flag, ReExamTime, UseTime and
 * state, with Type naming the exam kind.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 考生的考试成绩（每人每场考试一行）
    /// </summary>
    [Serializable]
    public class UserExamMark
    {
        public int ID { get; set; }
        public string UserID { get; set; }
        public int ExamID { get; set; }
        public int Type { get; set; }
        public int ExamMark { get; set; }
        public DateTime ExamTime { get; set; }
        public int IsPass { get; set; }
        /// <summary>
        /// IsCurrentFinish is a separate int flag from IsPass, so finishing and passing are
        /// recorded independently.
        /// </summary>
        public int IsCurrentFinish { get; set; }
        public int ReExamTime { get; set; }
        public int UseTime { get; set; }
        public int state { get; set; }
        public DateTime LastWriteTime { get; set; }
    }
}
