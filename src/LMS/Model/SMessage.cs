/*
 * One in-site message from SenderID to the recipients listed in RecID, with source, title, body,
 * two link fields, read and send states and timestamps.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 站内消息（Comefrom 4 为考试通知，RecID 为逗号分隔的收件人）
    /// </summary>
    [Serializable]
    public class SMessage
    {
        public string SenderID { get; set; }
        /// <summary>
        /// RecID packs several IDs into one string, so matching a recipient needs a delimiter-aware
        /// check: a plain substring search for "1" would also match "10".
        /// </summary>
        public string RecID { get; set; }
        public int Comefrom { get; set; }
        public string Title { get; set; }
        public string Contents { get; set; }
        public string SMSState { get; set; }
        public int ReadState { get; set; }
        public string URL { get; set; }
        public string URL2 { get; set; }
        public string URLText2 { get; set; }
        public DateTime LastWriteTime { get; set; }
        public int ID { get; set; }
        public DateTime? SendTime { get; set; }
        public DateTime? RecTime { get; set; }
    }
}
