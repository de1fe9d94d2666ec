/*
 * A user's comment on a knowledge item and the author's reply; Type says which kind of knowledge
 * KnowledgeID refers to.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 知识评论：Type 1 企业知识，2 个人知识；Reply 为作者的回复
    /// </summary>
    [Serializable]
    public class Comment
    {
        public int? ID { get; set; }
        public int? KnowledgeID { get; set; }
        public int? Type { get; set; }
        public string UserID { get; set; }
        public string UserName { get; set; }
        public string Content { get; set; }
        public string Reply { get; set; }
    }
}
