/*
 * One unified question for a homework: ThemaID drawn from course CourseID.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 作业的统一试题
    /// </summary>
    [Serializable]
    public class SameHomeWorkQuestion
    {
        public int HomeWorkID { get; set; }
        public int CourseID { get; set; }
        public int ThemaID { get; set; }
    }
}
