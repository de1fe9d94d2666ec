/*
 * Difficulty levels start at 1, so the enum's default value 0 names no level.
 */
namespace LMS.Model
{
    /// <summary>
    /// 试题难度
    /// </summary>
    public enum QuestionDifficultyLevelEnum
    {
        Simple = 1,
        General = 2,
        Difficult = 3
    }
}
