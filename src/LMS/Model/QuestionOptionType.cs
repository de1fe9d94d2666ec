/*
 * Option kinds; ExamPaper shows value 1 as text and any other value as an image.
 */
namespace LMS.Model
{
    /// <summary>
    /// 试题选项类型
    /// </summary>
    public enum QuestionOptionType
    {
        Txt = 1,
        Image = 2,
        Audio = 3
    }
}
