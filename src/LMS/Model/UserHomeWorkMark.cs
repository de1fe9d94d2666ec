/*
 * One student's homework result: score, ExamTime and an IsPass flag that here marks the work as
 * read rather than passed.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 学员的作业成绩（每人每个作业一行）；IsPass 为 1 表示已阅
    /// </summary>
    [Serializable]
    public class UserHomeWorkMark
    {
        public int ID { get; set; }
        public string UserID { get; set; }
        public int HomeWorkID { get; set; }
        public int ExamMark { get; set; }
        public DateTime ExamTime { get; set; }
        public int IsPass { get; set; }
        public DateTime LastWriteTime { get; set; }
    }
}
