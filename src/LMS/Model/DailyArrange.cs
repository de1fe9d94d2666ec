/*
 * A user's schedule reminder over a period or at a moment, with start and end times, ongoing and
 * ended flags and how far ahead to remind; every field is nullable.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 日程提醒（Type 1 时间段，2 时间点）
    /// </summary>
    [Serializable]
    public class DailyArrange
    {
        public int? ID { get; set; }
        public string UserID { get; set; }
        public int? Type { get; set; }
        public string Title { get; set; }
        public string Detail { get; set; }
        public DateTime? StartTime { get; set; }
        public DateTime? EndTime { get; set; }
        public int? IsSustain { get; set; }
        public int? IsEnd { get; set; }
        public int? AheadRemindTime { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
