/*
 * Inserts rows that link a plan to an activity in ActivityInPlan, through one shared Instance.
 */
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 计划与活动的关系
    /// </summary>
    public class ActivityInPlanBFL
    {
        public static readonly ActivityInPlanBFL Instance = new ActivityInPlanBFL();

        public void AddActivityInPlan(ActivityInPlan model)
        {
            // Nothing here checks for an existing pair, so duplicates depend on the table's own
            // constraints.
            SqlHelper.Execute("INSERT INTO ActivityInPlan (PlanID, ActivityID, LastWriteTime) VALUES (@PlanID, @ActivityID, @LastWriteTime)",
                SqlHelper.P("@PlanID", model.PlanID), SqlHelper.P("@ActivityID", model.ActivityID), SqlHelper.P("@LastWriteTime", model.LastWriteTime));
        }
    }
}
