using LMS.DAL;

namespace LMS.BFL
{
    /// <summary>
    /// 计划申请
    /// </summary>
    public class ApplyPlanBFL
    {
        public static readonly ApplyPlanBFL Instance = new ApplyPlanBFL();

        /// <summary>
        /// 待审核的计划申请数（与审核页“未审核”列表相同：计划已启用、未删除、未结束）
        /// </summary>
        public int GetPlanNeedCheckNum()
        {
            return SqlHelper.Count("SELECT COUNT(*) FROM ApplyPlan a INNER JOIN Plan c ON c.PlanID=a.PlanID"
                + " WHERE a.Deleted=0 AND c.Deleted=0 AND c.State=1 AND c.EndTime>=NOW() AND a.IsPass=0");
        }
    }
}
