/*
 * Options and their vote tallies for one survey question, both packed into strings as
 * letter-and-value pairs keyed by option letter.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 调查问题的选项（Contents "A&amp;是|B&amp;否|"，times "A&amp;3|B&amp;5|"）
    /// </summary>
    [Serializable]
    public class SurveyOption
    {
        public int? SubjectID { get; set; }
        public string Contents { get; set; }
        public string times { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
