/*
 * One study note a user wrote for a course; Learn_ConversionKnowledge loads notes by ID and joins
 * the Contents of the user's own notes.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 学习笔记
    /// </summary>
    [Serializable]
    public class LearnNote
    {
        public int? ID { get; set; }
        public int? CourseID { get; set; }
        public string UserID { get; set; }
        public string Contents { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
