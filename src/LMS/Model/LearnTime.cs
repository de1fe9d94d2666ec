/*
 * Time one user spent learning, recorded per Module, ModuleID and CourseID, with TotalTime holding
 * the minutes.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 学习时间：Module 1 我的课程、2 执照、3 计划；TotalTime 为分钟
    /// </summary>
    [Serializable]
    public class LearnTime
    {
        public string UserID { get; set; }
        public int? Module { get; set; }
        public int? ModuleID { get; set; }
        public int? CourseID { get; set; }
        public int? TotalTime { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
