/*
 * A course with duration, cost, points, credit, state and photo path; every field is nullable, and
 * Cost is decimal? so money reads without floating-point rounding.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 课程
    /// </summary>
    [Serializable]
    public class Course
    {
        public int? CourseID { get; set; }
        public int? TypeID { get; set; }
        public string Name { get; set; }
        public string Descrip { get; set; }
        public int? Minutes { get; set; }
        public decimal? Cost { get; set; }
        public int? Point { get; set; }
        public int? Credit { get; set; }
        /// <summary>
        /// IsCanApply and IsMustExam are int? flags, not bool?, so ToModel keeps their raw numbers.
        /// </summary>
        public int? IsCanApply { get; set; }
        public int? IsMustExam { get; set; }
        public int? State { get; set; }
        public string Remark { get; set; }
        public string PhotoPath { get; set; }
        public int? Deleted { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
