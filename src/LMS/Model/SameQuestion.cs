using System;

namespace LMS.Model
{
    /// <summary>
    /// 统一试题（Type 为考试类别 2 计划、3 能力、4 单独）
    /// </summary>
    [Serializable]
    public class SameQuestion
    {
        public int ExamNameID { get; set; }
        public int CourseID { get; set; }
        public int ThemaID { get; set; }
        public int Type { get; set; }
    }
}
