using System;

namespace LMS.Model
{
    /// <summary>
    /// 知识附件：Type 1 企业知识，2 个人知识；Size 以 KB 计
    /// </summary>
    [Serializable]
    public class Attachment
    {
        public int? ID { get; set; }
        public int? KnowledgeID { get; set; }
        public int? Type { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public int? Size { get; set; }
    }
}
