/*
 * Gives the two activity kinds fixed integer values, course 1 and exam 2.
 */
namespace LMS.Model
{
    /// <summary>
    /// 活动类型（Activity.Type）
    /// </summary>
    public enum ActivityType
    {
        Course = 1,
        Exam = 2
    }
}
