/*
 * One student's answer text to one question of one homework, placed by UserID, HomeWorkID and
 * ThemaID.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 学员对一道作业题的答案
    /// </summary>
    [Serializable]
    public class HomeWorkAnswers
    {
        public string UserID { get; set; }
        public int HomeWorkID { get; set; }
        public int ThemaID { get; set; }
        public string Answer { get; set; }
        public DateTime LastWriteTime { get; set; }
    }
}
