/*
 * Serializable points-grade record; all six fields are nullable, so a newly built Grade has no ID,
 * name or bounds.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 积分等级：积分在 LowLimit 到 HighLimit 之间为该等级
    /// </summary>
    [Serializable]
    public class Grade
    {
        public int? ID { get; set; }
        public string Name { get; set; }
        public string ImageUrl { get; set; }
        public int? Rank { get; set; }
        public int? LowLimit { get; set; }
        public int? HighLimit { get; set; }
    }
}
