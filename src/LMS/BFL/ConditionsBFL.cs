/*
 * Stores the result conditions of plan activities in Conditions. Each row holds a plan, an
 * activity and its type, a condition type, and GreaterEqual and LessThan values. Rows are read by
 * a space-and-AND filter or by ID. The insert and the update bind the same fields and treat a null
 * LessThan the same way.
 */
using System.Collections.Generic;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 活动结果的条件
    /// </summary>
    public class ConditionsBFL
    {
        public static readonly ConditionsBFL Instance = new ConditionsBFL();

        /// <summary>
        /// strWhere 以 " and ..." 接在条件后
        /// </summary>
        public IList<Conditions> GetConditionsList(string strWhere)
        {
            // As in ConditionSetBFL, strWhere is joined to 1=1 with no space, so it must begin
            // with a space and AND.
            return SqlHelper.List<Conditions>("SELECT * FROM Conditions WHERE 1=1" + strWhere + " ORDER BY ID");
        }

        public Conditions GetConditions(int id)
        {
            return SqlHelper.Model<Conditions>("SELECT * FROM Conditions WHERE ID=@id", SqlHelper.P("@id", id));
        }

        public void AddConditions(Conditions model)
        {
            AddConditionsReturnId(model);
        }

        /// <summary>
        /// 返回新条件的ID
        /// </summary>
        public int AddConditionsReturnId(Conditions model)
        {
            // A null LessThan is stored as an empty string rather than NULL, so readers get ""
            // where no value was set.
            return SqlHelper.Insert("INSERT INTO Conditions (PlanID, ActivityID, ActivityType, ConditionType, GreaterEqual, LessThan, LastWriteTime) VALUES (@PlanID, @ActivityID, @ActivityType, @ConditionType, @GreaterEqual, @LessThan, @LastWriteTime)",
                SqlHelper.P("@PlanID", model.PlanID), SqlHelper.P("@ActivityID", model.ActivityID), SqlHelper.P("@ActivityType", model.ActivityType), SqlHelper.P("@ConditionType", model.ConditionType),
                SqlHelper.P("@GreaterEqual", model.GreaterEqual), SqlHelper.P("@LessThan", model.LessThan ?? ""), SqlHelper.P("@LastWriteTime", model.LastWriteTime));
        }

        public void UpdateConditions(Conditions model)
        {
            // Uses the same LessThan default as the insert, so a row updated without LessThan also
            // holds "" and not NULL.
            SqlHelper.Execute("UPDATE Conditions SET PlanID=@PlanID, ActivityID=@ActivityID, ActivityType=@ActivityType, ConditionType=@ConditionType, GreaterEqual=@GreaterEqual, LessThan=@LessThan, LastWriteTime=@LastWriteTime WHERE ID=@id",
                SqlHelper.P("@PlanID", model.PlanID), SqlHelper.P("@ActivityID", model.ActivityID), SqlHelper.P("@ActivityType", model.ActivityType), SqlHelper.P("@ConditionType", model.ConditionType),
                SqlHelper.P("@GreaterEqual", model.GreaterEqual), SqlHelper.P("@LessThan", model.LessThan ?? ""), SqlHelper.P("@LastWriteTime", model.LastWriteTime), SqlHelper.P("@id", model.ID));
        }

        public void DeleteConditions(int id)
        {
            SqlHelper.Execute("DELETE FROM Conditions WHERE ID=@id", SqlHelper.P("@id", id));
        }
    }
}
