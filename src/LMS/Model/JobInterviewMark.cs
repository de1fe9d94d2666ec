/*
 * One candidate's record for one recruitment exam (JobID): contact details, applied post, result,
 * sitting time and pass flag.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 面试考生及其成绩（UserID 为身份证号，ExamMark 为客观题答对的题数）
    /// </summary>
    [Serializable]
    public class JobInterviewMark
    {
        public int ID { get; set; }
        public int JobID { get; set; }
        public string UserID { get; set; }
        public string UserName { get; set; }
        public string Tel { get; set; }
        public string Postion { get; set; }
        public int ExamMark { get; set; }
        public DateTime ExamTime { get; set; }
        /// <summary>
        /// IsPass is an int, not a bool, so it can carry more than two states.
        /// </summary>
        public int IsPass { get; set; }
        public DateTime LastWriteTime { get; set; }
    }
}
