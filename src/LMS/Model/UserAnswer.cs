/*
 * One candidate's answer to one exam question; Type tells which kind of exam ExamNameID refers to,
 * as SameQuestion's Type does.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 考生对一道试题的答案
    /// </summary>
    [Serializable]
    public class UserAnswer
    {
        public string UserID { get; set; }
        public int ExamNameID { get; set; }
        public int ThemaID { get; set; }
        public string Answer { get; set; }
        public int Type { get; set; }
        public DateTime LastWriteTime { get; set; }
    }
}
