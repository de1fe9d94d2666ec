/*
 * Reads and writes rows of the Activity table through static SqlHelper calls, with one shared
 * Instance for callers. Reads come in three shapes: a list filtered by a caller-supplied SQL
 * suffix, a single row or DataSet by ID or condition, and a per-plan, per-user DataSet that joins
 * Plan and ConditionSet. Inserts and full updates take LastWriteTime from the model, while delete
 * and link updates stamp it with the database clock.
 */
using System.Collections.Generic;
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 计划的活动：删除只置 Deleted=1
    /// </summary>
    public class ActivityBFL
    {
        public static readonly ActivityBFL Instance = new ActivityBFL();

        /// <summary>
        /// strWhere 以 " and ..." 接在条件后
        /// </summary>
        public IList<Activity> GetActivityList(string strWhere)
        {
            // WHERE 1=1 lets strWhere be empty or start with " and ", e.g. " and PlanID=5" gives
            // "WHERE 1=1 and PlanID=5"; a suffix with no leading space and keyword would run into
            // the 1 and break the SQL.
            return SqlHelper.List<Activity>("SELECT * FROM Activity WHERE 1=1" + strWhere + " ORDER BY ID");
        }

        public Activity GetActivity(int id)
        {
            return SqlHelper.Model<Activity>("SELECT * FROM Activity WHERE ID=@id", SqlHelper.P("@id", id));
        }

        /// <summary>
        /// strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetActivityDS(string strWhere)
        {
            string sql = "SELECT * FROM Activity";
            // strWhere must not be null because Trim is called on it; a blank or whitespace-only
            // string returns every row, soft-deleted ones included.
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("Activity", sql + " ORDER BY ID");
        }

        /// <summary>
        /// 用户在计划中的活动：ID, Name, type, ActivityID（0 未配置）, Condition（进入条件，空为无）,
        /// State（计划启用为 1）, Result（学习为本计划中该课程的学习分钟数，考试、作业为最高分，未考为 -1）
        /// </summary>
        public DataSet GetActivityInPlan(string planId, string userId)
        {
            // Plan is inner-joined, so activities without a matching Plan row drop out;
            // ConditionSet is left-joined and a missing row becomes an empty Condition through
            // COALESCE, backquoted because CONDITION is a reserved word in MySQL. userId is bound
            // as @u, which this text never names, so it is there only for the spliced
            // PlanBFL.ActivityResult expression, whose value is cast to a signed integer.
            return SqlHelper.Query("Activity", "SELECT v.ID, v.Name, v.Type AS type, v.ActivityID, COALESCE(s.`Condition`, '') AS `Condition`, p.State,"
                + " CAST(" + PlanBFL.ActivityResult + " AS SIGNED) AS Result"
                + " FROM Activity v JOIN Plan p ON p.PlanID=v.PlanID LEFT JOIN ConditionSet s ON s.PlanID=v.PlanID AND s.ActivityID=v.ID"
                + " WHERE v.PlanID=@p AND v.Deleted=0 ORDER BY v.Type, v.ID",
                SqlHelper.P("@p", planId), SqlHelper.P("@u", userId));
        }

        /// <summary>
        /// 返回新活动的ID
        /// </summary>
        public int AddActivity(Activity model)
        {
            // Null ActivityID, SetID and Deleted are written as 0, so a new activity starts
            // unlinked and not deleted.
            return SqlHelper.Insert("INSERT INTO Activity (PlanID, Name, Type, ActivityID, SetID, Deleted, LastWriteTime) VALUES (@PlanID, @Name, @Type, @ActivityID, @SetID, @Deleted, @LastWriteTime)",
                SqlHelper.P("@PlanID", model.PlanID), SqlHelper.P("@Name", model.Name), SqlHelper.P("@Type", model.Type), SqlHelper.P("@ActivityID", model.ActivityID ?? 0),
                SqlHelper.P("@SetID", model.SetID ?? 0), SqlHelper.P("@Deleted", model.Deleted ?? 0), SqlHelper.P("@LastWriteTime", model.LastWriteTime));
        }

        public void UpdateActivity(Activity model)
        {
            // Every column is overwritten from the model, so load the row with GetActivity first
            // and change only what is meant; the same null-to-0 defaults apply, so a model with
            // Deleted null also restores a soft-deleted row.
            SqlHelper.Execute("UPDATE Activity SET PlanID=@PlanID, Name=@Name, Type=@Type, ActivityID=@ActivityID, SetID=@SetID, Deleted=@Deleted, LastWriteTime=@LastWriteTime WHERE ID=@id",
                SqlHelper.P("@PlanID", model.PlanID), SqlHelper.P("@Name", model.Name), SqlHelper.P("@Type", model.Type), SqlHelper.P("@ActivityID", model.ActivityID ?? 0),
                SqlHelper.P("@SetID", model.SetID ?? 0), SqlHelper.P("@Deleted", model.Deleted ?? 0), SqlHelper.P("@LastWriteTime", model.LastWriteTime), SqlHelper.P("@id", model.ID));
        }

        public void DeleteActivity(int id)
        {
            // The row stays in place, so GetActivity and GetActivityList still return it;
            // GetActivityInPlan is the query here that filters on Deleted=0.
            SqlHelper.Execute("UPDATE Activity SET Deleted=1, LastWriteTime=NOW() WHERE ID=@id", SqlHelper.P("@id", id));
        }

        /// <summary>
        /// 设置活动对应的课程、考试或作业的ID
        /// </summary>
        public void UpdateActivityIDByID(int id, int activityId)
        {
            // Only ActivityID and LastWriteTime change.
            SqlHelper.Execute("UPDATE Activity SET ActivityID=@aid, LastWriteTime=NOW() WHERE ID=@id", SqlHelper.P("@aid", activityId), SqlHelper.P("@id", id));
        }
    }
}
