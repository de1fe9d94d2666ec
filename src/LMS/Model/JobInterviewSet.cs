/*
 * Settings row for one recruitment exam: name, target post, an int ExamTime and State, and
 * per-type question fields named like the totals in JobInterviewSetJoinTable.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 招聘考试设置
    /// </summary>
    [Serializable]
    public class JobInterviewSet
    {
        public int JobID { get; set; }
        public string JobName { get; set; }
        public string Post { get; set; }
        public int ExamTime { get; set; }
        public int State { get; set; }
        public int RadioButtons { get; set; }
        public int CheckBoxs { get; set; }
        public int Opinions { get; set; }
        public int Answer { get; set; }
    }
}
