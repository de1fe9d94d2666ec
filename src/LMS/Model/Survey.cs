/*
 * A survey theme with publisher, publish and maturity dates, a State and last write time;
 * SurveySubject rows point to it by SurveyID.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 调查主题
    /// </summary>
    [Serializable]
    public class Survey
    {
        public int? ID { get; set; }
        public string Theme { get; set; }
        public string Publisher { get; set; }
        public DateTime? Published { get; set; }
        public DateTime? Maturity { get; set; }
        public int? State { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
