/*
 * A course category node; ParentID links categories into a tree, matching the ParentID column that
 * TreeXml.Build looks for.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 课程类别
    /// </summary>
    [Serializable]
    public class CourseType
    {
        public int? TypeID { get; set; }
        public int? ParentID { get; set; }
        public string Name { get; set; }
        public string Descrip { get; set; }
        public string FullCode { get; set; }
        public int? Deleted { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
