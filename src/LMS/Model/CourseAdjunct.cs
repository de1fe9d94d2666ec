/*
 * One file attached to a course, ordered by Sort; ToModel ignores case, so a FileSize column still
 * fills the FIleSize property.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 课件
    /// </summary>
    [Serializable]
    public class CourseAdjunct
    {
        public int? ID { get; set; }
        public int? CourseID { get; set; }
        public int? Sort { get; set; }
        public string FileType { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public string FIleSize { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
