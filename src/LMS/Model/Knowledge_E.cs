/*
 * One company knowledge article: ClassID with ClassName carried alongside, title, content,
 * keywords, author, creation time and click count.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 企业知识
    /// </summary>
    [Serializable]
    public class Knowledge_E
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
        /// <summary>
        /// ClickRate is a nullable int, so a new article holds null, not 0, until it is set.
        /// </summary>
        public int? ClickRate { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
