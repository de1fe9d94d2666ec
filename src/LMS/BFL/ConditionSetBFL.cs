/*
 * Keeps activity entry conditions in ConditionSet, where the linked condition IDs are stored as
 * one text value. Rows are read by an AND-prefixed filter or by ID. AddConditionSet calls
 * AddConditionSetReturnId, so both insert in the same way.
 */
using System.Collections.Generic;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 活动的进入条件（条件ID以 $ 和 | 相连）
    /// </summary>
    public class ConditionSetBFL
    {
        public static readonly ConditionSetBFL Instance = new ConditionSetBFL();

        /// <summary>
        /// strWhere 以 " and ..." 接在条件后
        /// </summary>
        public IList<ConditionSet> GetConditionSetList(string strWhere)
        {
            // No space follows 1=1, so strWhere must start with one, as in " and PlanID=3". An
            // empty string lists every row, in ID order.
            return SqlHelper.List<ConditionSet>("SELECT * FROM ConditionSet WHERE 1=1" + strWhere + " ORDER BY ID");
        }

        public ConditionSet GetConditionSet(int id)
        {
            return SqlHelper.Model<ConditionSet>("SELECT * FROM ConditionSet WHERE ID=@id", SqlHelper.P("@id", id));
        }

        public void AddConditionSet(ConditionSet model)
        {
            AddConditionSetReturnId(model);
        }

        /// <summary>
        /// 返回新条件组的ID
        /// </summary>
        public int AddConditionSetReturnId(ConditionSet model)
        {
            // Condition is quoted with backticks because CONDITION is a reserved word in MySQL.
            return SqlHelper.Insert("INSERT INTO ConditionSet (PlanID, ActivityID, `Condition`, LastWriteTime) VALUES (@PlanID, @ActivityID, @Condition, @LastWriteTime)",
                SqlHelper.P("@PlanID", model.PlanID), SqlHelper.P("@ActivityID", model.ActivityID), SqlHelper.P("@Condition", model.Condition), SqlHelper.P("@LastWriteTime", model.LastWriteTime));
        }

        public void UpdateConditionSet(ConditionSet model)
        {
            // Every column is rewritten by ID, so the model must carry all values, not only the
            // changed ones.
            SqlHelper.Execute("UPDATE ConditionSet SET PlanID=@PlanID, ActivityID=@ActivityID, `Condition`=@Condition, LastWriteTime=@LastWriteTime WHERE ID=@id",
                SqlHelper.P("@PlanID", model.PlanID), SqlHelper.P("@ActivityID", model.ActivityID), SqlHelper.P("@Condition", model.Condition), SqlHelper.P("@LastWriteTime", model.LastWriteTime), SqlHelper.P("@id", model.ID));
        }

        public void DeleteConditionSet(int id)
        {
            SqlHelper.Execute("DELETE FROM ConditionSet WHERE ID=@id", SqlHelper.P("@id", id));
        }
    }
}
