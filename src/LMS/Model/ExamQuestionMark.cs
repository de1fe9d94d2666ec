/*
 * Points per question for each question type in one exam, with Type giving the exam kind; all are
 * ints, so NULL columns read as 0.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 各题型每题分数（按题型设置分数时），Type 为考试类别 1 课程、2 计划、3 能力、4 独立
    /// </summary>
    [Serializable]
    public class ExamQuestionMark
    {
        public int ExamID { get; set; }
        public int Type { get; set; }
        public int Radio { get; set; }
        public int Check { get; set; }
        public int Options { get; set; }
        public int Answer { get; set; }
        public int Cloze { get; set; }
        public DateTime LastWriteTime { get; set; }
    }
}
