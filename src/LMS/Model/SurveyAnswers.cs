/*
 * One user's answer text to one survey question, located by SurveyID, SubjectID and userid.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 用户对一个调查问题的回答
    /// </summary>
    [Serializable]
    public class SurveyAnswers
    {
        public int? SurveyID { get; set; }
        public int? SubjectID { get; set; }
        public string userid { get; set; }
        public string Answers { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
