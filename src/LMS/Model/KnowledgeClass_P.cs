/*
 * A flat personal knowledge category owned by UserID; unlike KnowledgeClass_E it has no ParentID.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 个人知识类别
    /// </summary>
    [Serializable]
    public class KnowledgeClass_P
    {
        public int? ID { get; set; }
        public string ClassName { get; set; }
        public string UserID { get; set; }
    }
}
