/*
 * Reads and writes plan applications and enrollments in ApplyPlan, checked against the Plan rows
 * they point to. IsPass holds the audit outcome: 0 is pending, 1 is passed, and any other value,
 * such as 2, is refused. Plan.ApplyNum sets a capacity, which CheakAppCount compares with the
 * passed, non-deleted applications. The insert and both updates share one parameter builder, which
 * fills defaults for null fields.
 */
using System.Data;
using LMS.DAL;
using LMS.Model;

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
            // Counts only pending rows on plans that are enabled, not deleted, and whose EndTime
            // has not yet passed the database clock.
            return SqlHelper.Count("SELECT COUNT(*) FROM ApplyPlan a INNER JOIN Plan c ON c.PlanID=a.PlanID"
                + " WHERE a.Deleted=0 AND c.Deleted=0 AND c.State=1 AND c.EndTime>=NOW() AND a.IsPass=0");
        }

        /// <summary>
        /// 用户对计划的某类申请（applyType 1 申请，2 报名）条数，0 为没有
        /// </summary>
        public int CheckPlan(int planId, string userId, int applyType)
        {
            // Duplicates are counted too, so the result can be above 1; any value other than 0
            // means the user already has such an application.
            return SqlHelper.Count("SELECT COUNT(*) FROM ApplyPlan WHERE PlanID=@p AND UserID=@u AND ApplyType=@t AND Deleted=0",
                SqlHelper.P("@p", planId), SqlHelper.P("@u", userId), SqlHelper.P("@t", applyType));
        }

        /// <summary>
        /// 计划限定了人数（ApplyNum 大于 0）且通过的申请已达到该数时为 1，否则 0
        /// </summary>
        public int CheakAppCount(int planId)
        {
            // The plan row is counted only when its limit has been reached. For example, ApplyNum
            // 30 with 30 or more passed applications gives 1, and with 29 gives 0. ApplyNum 0
            // never gives 1.
            return SqlHelper.Count("SELECT COUNT(*) FROM Plan p WHERE p.PlanID=@p AND p.ApplyNum>0"
                + " AND p.ApplyNum<=(SELECT COUNT(*) FROM ApplyPlan a WHERE a.PlanID=p.PlanID AND a.IsPass=1 AND a.Deleted=0)",
                SqlHelper.P("@p", planId));
        }

        /// <summary>
        /// 申请记录：a 为 ApplyPlan，b 为 Plan；strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetApplyPlanDS(string strWhere)
        {
            string sql = "SELECT a.*, b.PlanName FROM ApplyPlan a INNER JOIN Plan b ON b.PlanID=a.PlanID";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("ApplyPlan", sql);
        }

        public void AddApplyPlan(ApplyPlan model)
        {
            // ApplyID is not in the column list, so the database assigns it. A null ApplyType or
            // IsPass becomes 0, so a new row starts pending.
            SqlHelper.Execute("INSERT INTO ApplyPlan (PlanID, UserID, ApplyType, ApplyTime, ApplyTrainAetiology, IsPass, AuditerID, AuditTime, AuditCause, Deleted, LastWriteTime)"
                + " VALUES (@PlanID, @UserID, @ApplyType, @ApplyTime, @ApplyTrainAetiology, @IsPass, @AuditerID, @AuditTime, @AuditCause, @Deleted, @LastWriteTime)",
                ApplyParameters(model));
        }

        /// <summary>
        /// 再次申请：以用户和计划更新其未通过的申请
        /// </summary>
        public void UpdateTwoApplyPlan(ApplyPlan model)
        {
            // Rows are matched by user and plan, not by ApplyID, and only those with IsPass 2 are
            // changed. A pending or passed request is left as it is, and every refused row for the
            // pair is rewritten.
            SqlHelper.Execute("UPDATE ApplyPlan SET ApplyType=@ApplyType, ApplyTime=@ApplyTime, ApplyTrainAetiology=@ApplyTrainAetiology, IsPass=@IsPass,"
                + " AuditerID=@AuditerID, AuditTime=@AuditTime, AuditCause=@AuditCause, Deleted=@Deleted, LastWriteTime=@LastWriteTime"
                + " WHERE UserID=@UserID AND PlanID=@PlanID AND IsPass=2", ApplyParameters(model));
        }

        /// <summary>
        /// 可申请的计划（b 为 Plan，已启用、未删除），strWhere 以 " and ..." 接在条件后。Tables[0] 为总数，Tables[1] 为当前页
        /// </summary>
        public DataSet GetAllPlan(string strWhere, int pageSize, int pageIndex, out int recordCount, out int pageCount)
        {
            // The inner join to PlanType drops plans whose type row is missing. strWhere must
            // start with AND and can use the aliases b and t.
            string from = " FROM Plan b INNER JOIN PlanType t ON t.TypeID=b.TypeID WHERE b.Deleted=0 AND b.State=1 " + strWhere;
            return SqlHelper.Page("Plan", "SELECT b.*, t.Name AS TypeName", from, " ORDER BY b.PlanID DESC", pageSize, pageIndex, out recordCount, out pageCount);
        }

        /// <summary>
        /// 审核用的申请列表：a 为 ApplyPlan，c 为 Plan；PassState 为审核结果的文字。Tables[0] 为总数，Tables[1] 为当前页。
        /// 条件中 LIKE 的方括号转义（[%] [_] [[]）换成本库的写法
        /// </summary>
        public DataSet GetAppApplyPlan(string strWhere, int pageSize, int pageIndex, out int recordCount, out int pageCount)
        {
            string from = " FROM ApplyPlan a INNER JOIN Plan c ON c.PlanID=a.PlanID";
            if (strWhere.Trim() != "")
            {
                // Rewrites bracket escapes into MySQL backslash escapes, so LIKE '%[_]%' becomes
                // LIKE '%\_%'. The replacement runs over the whole condition, not only inside LIKE
                // patterns.
                from += " WHERE " + strWhere.Replace("[%]", "\\%").Replace("[_]", "\\_").Replace("[[]", "[");
            }
            return SqlHelper.Page("ApplyPlan", "SELECT a.ApplyID, a.PlanID, a.UserID, c.PlanName, a.ApplyTime, a.ApplyTrainAetiology, c.EndTime, c.ApplyNum,"
                + " a.IsPass, CASE a.IsPass WHEN 0 THEN '未审核' WHEN 1 THEN '通过' ELSE '不通过' END AS PassState, a.AuditCause",
                from, " ORDER BY a.ApplyID DESC", pageSize, pageIndex, out recordCount, out pageCount);
        }

        /// <summary>
        /// 计划通过审核的申请人数
        /// </summary>
        public int GetApplyCountPass(int planId)
        {
            // Counts the same rows that CheakAppCount compares with ApplyNum.
            return SqlHelper.Count("SELECT COUNT(*) FROM ApplyPlan WHERE PlanID=@p AND IsPass=1 AND Deleted=0", SqlHelper.P("@p", planId));
        }

        public ApplyPlan GetApplyPlan(int applyId)
        {
            return SqlHelper.Model<ApplyPlan>("SELECT * FROM ApplyPlan WHERE ApplyID=@id", SqlHelper.P("@id", applyId));
        }

        /// <summary>
        /// 审核：只写审核人、审核时间、审核结果与原因
        /// </summary>
        public void UpdateApplyPlan(ApplyPlan model)
        {
            // Only the audit fields are written, matched by ApplyID. A null IsPass is written as
            // 0, which leaves the request pending.
            SqlHelper.Execute("UPDATE ApplyPlan SET AuditerID=@AuditerID, AuditTime=@AuditTime, IsPass=@IsPass, AuditCause=@AuditCause,"
                + " LastWriteTime=@LastWriteTime WHERE ApplyID=@ApplyID", ApplyParameters(model));
        }

        private static MySqlConnector.MySqlParameter[] ApplyParameters(ApplyPlan model)
        {
            return new MySqlConnector.MySqlParameter[]
            {
                SqlHelper.P("@ApplyID", model.ApplyID), SqlHelper.P("@PlanID", model.PlanID), SqlHelper.P("@UserID", model.UserID),
                SqlHelper.P("@ApplyType", model.ApplyType ?? 0), SqlHelper.P("@ApplyTime", model.ApplyTime),
                SqlHelper.P("@ApplyTrainAetiology", model.ApplyTrainAetiology), SqlHelper.P("@IsPass", model.IsPass ?? 0),
                SqlHelper.P("@AuditerID", model.AuditerID), SqlHelper.P("@AuditTime", model.AuditTime), SqlHelper.P("@AuditCause", model.AuditCause),
                SqlHelper.P("@Deleted", model.Deleted ?? 0), SqlHelper.P("@LastWriteTime", model.LastWriteTime ?? System.DateTime.Now)
            };
        }
    }
}
