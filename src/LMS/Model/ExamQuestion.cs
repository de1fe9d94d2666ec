/*
 * One exam question of a course with type, answer text, difficulty, state, mark and explanation;
 * all fields are nullable, so NULL columns leave them null.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 试题
    /// </summary>
    [Serializable]
    public class ExamQuestion
    {
        public int? ThemaID { get; set; }
        public int? CourseID { get; set; }
        public int? Type { get; set; }
        public string Question { get; set; }
        public string Answer { get; set; }
        public int? Difficulty { get; set; }
        public int? State { get; set; }
        public int? Mark { get; set; }
        public string Parse { get; set; }
        public string Remark { get; set; }
        public DateTime? CreateTime { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
