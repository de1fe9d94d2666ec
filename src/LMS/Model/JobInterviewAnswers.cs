/*
 * Mirrors HomeWorkAnswers field for field, recording one interview candidate's answer text to one
 * question with its LastWriteTime.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 面试考生对一道题的答案（HomeWorkID 存面试的 JobID）
    /// </summary>
    [Serializable]
    public class JobInterviewAnswers
    {
        public string UserID { get; set; }
        public int HomeWorkID { get; set; }
        public int ThemaID { get; set; }
        public string Answer { get; set; }
        public DateTime LastWriteTime { get; set; }
    }
}
