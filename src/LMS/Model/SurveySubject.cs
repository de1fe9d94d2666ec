/*
 * One question in survey SurveyID, holding its text in Questions and its kind in
 * InvestigationTypes.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 调查问题（InvestigationTypes：0 问答题，1 单选题，2 多选题）
    /// </summary>
    [Serializable]
    public class SurveySubject
    {
        public int? ID { get; set; }
        public int? SurveyID { get; set; }
        public string Questions { get; set; }
        public int? InvestigationTypes { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
