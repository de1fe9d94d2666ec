/*
 * A user-asked question: category, title, content, keywords, asker and creation time, plus IsEnd
 * and IsTransfer flags.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 问题：IsEnd 1 已解决；IsTransfer 1 已转为个人知识
    /// </summary>
    [Serializable]
    public class Questions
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
        /// IsEnd and IsTransfer are nullable ints, so code testing for 1 must also handle null.
        /// </summary>
        public int? IsEnd { get; set; }
        public int? IsTransfer { get; set; }
    }
}
