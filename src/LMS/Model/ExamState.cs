/*
 * Codes 1 and 2; an IsPass value outside them has no member.
 */
namespace LMS.Model
{
    /// <summary>
    /// 考试是否通过（UserExamMark.IsPass）
    /// </summary>
    public enum ExamState
    {
        Passed = 1,
        NoPassed = 2
    }
}
