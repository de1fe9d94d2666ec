namespace LMS.Model
{
    /// <summary>
    /// 考试类别（答卷、成绩、统一试题、题目分数各行的 Type）
    /// </summary>
    public enum QuestionType
    {
        Examination = 4
    }
}
