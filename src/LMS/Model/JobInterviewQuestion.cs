/*
 * Links one recruitment exam (JobID) to one chosen question (ThemaID) drawn from course CourseID.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 招聘考试选定的试题
    /// </summary>
    [Serializable]
    public class JobInterviewQuestion
    {
        public int JobID { get; set; }
        public int CourseID { get; set; }
        public int ThemaID { get; set; }
    }
}
