/*
 * Holds one ability exam's settings as plain int properties: exam identity, timing, retry and
 * marking switches, and question counts per type with easy, common and hard splits. All properties
 * are non-nullable, so when SqlHelper.ToModel reads a row, a NULL column leaves its property at 0.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 能力考试设置（考试类别 3）
    /// </summary>
    [Serializable]
    public class AbilitiesExamSet
    {
        public int ExamID { get; set; }
        public int CourseID { get; set; }
        public string ExamName { get; set; }
        public int ExamTime { get; set; }
        public int IsCanRetry { get; set; }
        public int ReExam { get; set; }
        public int PassMark { get; set; }
        public int SetMarkType { get; set; }
        public int SetType { get; set; }
        public int ShowAnswer { get; set; }
        public int Exercise { get; set; }
        /// <summary>
        /// RadioButtons through ClozeHard come in groups of four per question type; nothing here
        /// checks that the three difficulty counts add up to the group total.
        /// </summary>
        public int RadioButtons { get; set; }
        public int RadioEasy { get; set; }
        public int RadioCommonly { get; set; }
        public int RadioHard { get; set; }
        public int CheckBoxs { get; set; }
        public int CheckEasy { get; set; }
        public int CheckCommonly { get; set; }
        public int CheckHard { get; set; }
        public int Opinions { get; set; }
        public int OpinionsEasy { get; set; }
        public int OpinionsCommonly { get; set; }
        public int OpinionsHard { get; set; }
        public int Answer { get; set; }
        public int AnswerEasy { get; set; }
        public int AnswerCommonly { get; set; }
        public int AnswerHard { get; set; }
        public int Cloze { get; set; }
        public int ClozeEasy { get; set; }
        public int ClozeCommonly { get; set; }
        public int ClozeHard { get; set; }
    }
}
