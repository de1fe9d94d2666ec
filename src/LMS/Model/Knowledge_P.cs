/*
 * Same shape as Knowledge_E plus Publish and Status; Learn_ConversionKnowledge builds one from
 * notes, setting ClassID, Title, Content, an empty Keyword, UserID and UserName.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 个人知识：Publish 是否公开；Status 0 未申请，1 申请中，2 同意，3 不同意
    /// </summary>
    [Serializable]
    public class Knowledge_P
    {
        public int? ID { get; set; }
        public int? ClassID { get; set; }
        public string ClassName { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public string Keyword { get; set; }
        public string UserID { get; set; }
        public string UserName { get; set; }
        public DateTime? CreateTime { get; set; }
        public int? ClickRate { get; set; }
        /// <summary>
        /// Publish is a plain bool, so a newly built entry starts as false.
        /// </summary>
        public bool Publish { get; set; }
        public int? Status { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
