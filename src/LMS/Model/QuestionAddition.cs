/*
 * Extra content supplementing an existing question, tied to it by QuestionID.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 问题补充
    /// </summary>
    [Serializable]
    public class QuestionAddition
    {
        public int? QuestionID { get; set; }
        public string Content { get; set; }
    }
}
