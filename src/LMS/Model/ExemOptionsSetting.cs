using System;

namespace LMS.Model
{
    /// <summary>
    /// 课程考试设置
    /// </summary>
    [Serializable]
    public class ExemOptionsSetting
    {
        public int? ExamID { get; set; }
        public int? CourseID { get; set; }
    }
}
