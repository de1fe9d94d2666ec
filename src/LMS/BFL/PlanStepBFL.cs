/*
 * Reads and writes the steps of a linear plan in the Plan_Step table, and clears a plan's steps
 * together with its conditions and condition sets. Each method runs one SQL statement through
 * SqlHelper, except DeletePlanStepSet, which runs three deletes keyed on the same plan ID. Steps
 * are read back ordered by the sort column, so sort decides the order in which a plan's steps are
 * listed. GetPlanStepInfo joins each step to its activity and its condition to give one row per
 * step.
 */
using System.Collections.Generic;
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 线型计划的步骤（Plan_Step）
    /// </summary>
    public class PlanStepBFL
    {
        /// <summary>
        /// Single shared instance; the only field is this instance, so every caller can use the
        /// same object.
        /// </summary>
        public static readonly PlanStepBFL Instance = new PlanStepBFL();

        /// <summary>
        /// 清除计划的步骤及其全部条件和条件组
        /// </summary>
        public void DeletePlanStepSet(string planId)
        {
            // Steps go first, then the Conditions rows the steps point at through StepConditionId,
            // then the condition sets; the condition tables are matched on a column spelled
            // PlanID.
            SqlHelper.Execute("DELETE FROM Plan_Step WHERE PlanId=@id", SqlHelper.P("@id", planId));
            SqlHelper.Execute("DELETE FROM Conditions WHERE PlanID=@id", SqlHelper.P("@id", planId));
            SqlHelper.Execute("DELETE FROM ConditionSet WHERE PlanID=@id", SqlHelper.P("@id", planId));
        }

        /// <summary>
        /// strWhere 以 " and ..." 接在条件后
        /// </summary>
        public IList<PlanStep> GetPlanStepList(string strWhere)
        {
            // strWhere is appended straight after "WHERE 1=1", so it must begin with " and"; an
            // empty string returns the steps of every plan, ordered by sort.
            return SqlHelper.List<PlanStep>("SELECT * FROM Plan_Step WHERE 1=1" + strWhere + " ORDER BY sort");
        }

        public void AddPlanStep(PlanStep model)
        {
            // ID comes from the caller and is not generated here; a null LineName is stored as an
            // empty string and a null StepConitionSetId as 0.
            SqlHelper.Execute("INSERT INTO Plan_Step (ID, PlanId, LineCode, LineName, sort, StepActivity, StepConditionId, StepConitionSetId) VALUES (@ID, @PlanId, @LineCode, @LineName, @sort, @StepActivity, @StepConditionId, @StepConitionSetId)",
                SqlHelper.P("@ID", model.ID), SqlHelper.P("@PlanId", model.PlanId), SqlHelper.P("@LineCode", model.LineCode), SqlHelper.P("@LineName", model.LineName ?? ""),
                SqlHelper.P("@sort", model.sort), SqlHelper.P("@StepActivity", model.StepActivity), SqlHelper.P("@StepConditionId", model.StepConditionId), SqlHelper.P("@StepConitionSetId", model.StepConitionSetId ?? 0));
        }

        public PlanStep GetPlanStep(string stepId)
        {
            return SqlHelper.Model<PlanStep>("SELECT * FROM Plan_Step WHERE ID=@id", SqlHelper.P("@id", stepId));
        }

        public void UpdatePlanStep(PlanStep model)
        {
            // Matches on ID and writes the same defaults as AddPlanStep, so a null LineName or
            // condition set ID becomes "" or 0 here too.
            SqlHelper.Execute("UPDATE Plan_Step SET PlanId=@PlanId, LineCode=@LineCode, LineName=@LineName, sort=@sort, StepActivity=@StepActivity, StepConditionId=@StepConditionId, StepConitionSetId=@StepConitionSetId WHERE ID=@ID",
                SqlHelper.P("@ID", model.ID), SqlHelper.P("@PlanId", model.PlanId), SqlHelper.P("@LineCode", model.LineCode), SqlHelper.P("@LineName", model.LineName ?? ""),
                SqlHelper.P("@sort", model.sort), SqlHelper.P("@StepActivity", model.StepActivity), SqlHelper.P("@StepConditionId", model.StepConditionId), SqlHelper.P("@StepConitionSetId", model.StepConitionSetId ?? 0));
        }

        /// <summary>
        /// 计划各步骤（按 sort）：步骤ID、活动名称和类型、通过条件
        /// </summary>
        public DataTable GetPlanStepInfo(string planId)
        {
            // Both joins are inner joins, so a step whose StepActivity or StepConditionId has no
            // matching row is left out of the table. GreaterEqual and LessThan are copied from the
            // step's Conditions row.
            return SqlHelper.Query("Plan_Step", "SELECT s.ID, a.Name AS ActName, a.Type AS ActivityType, c.GreaterEqual, c.LessThan, s.sort, s.StepConditionId"
                + " FROM Plan_Step s JOIN Activity a ON a.ID=s.StepActivity JOIN Conditions c ON c.ID=s.StepConditionId WHERE s.PlanId=@id ORDER BY s.sort",
                SqlHelper.P("@id", planId)).Tables[0];
        }
    }
}
