/*
 * One node of the company knowledge category tree; the nullable ParentID links each class to its
 * parent.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 企业知识类别：顶级类别 ParentID 为 -1
    /// </summary>
    [Serializable]
    public class KnowledgeClass_E
    {
        public int? ID { get; set; }
        public int? ParentID { get; set; }
        public string ClassName { get; set; }
    }
}
