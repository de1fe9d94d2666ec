/*
 * A notice with its publish and maturity times; both times are nullable, so a row missing either
 * leaves it null rather than a default date.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 公告
    /// </summary>
    [Serializable]
    public class Affiche
    {
        public int? AfficheID { get; set; }
        public string Title { get; set; }
        public string Contents { get; set; }
        public string Publisher { get; set; }
        public DateTime? PublishTime { get; set; }
        public DateTime? MatureTime { get; set; }
        public string Remark { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
