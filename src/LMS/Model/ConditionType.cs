/*
 * Names the first two ConditionType codes; code 3 has no member.
 */
namespace LMS.Model
{
    /// <summary>
    /// 条件类型（Conditions.ConditionType）：活动通过、计划完成
    /// </summary>
    public enum ConditionType
    {
        CourseCon = 1,
        FinishCon = 2
    }
}
