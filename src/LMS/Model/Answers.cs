/*
 * One user's answer to a question, with the user's name kept beside the id.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 问题的回答
    /// </summary>
    [Serializable]
    public class Answers
    {
        public int? QuestionID { get; set; }
        public string UserID { get; set; }
        public string UserName { get; set; }
        public string Content { get; set; }
    }
}
