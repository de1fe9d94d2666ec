/*
 * Training plans: plan create, update and soft delete, plus the QueryCondition rows that decide
 * who a plan or other object is assigned to. SQL fragments combine to find a user's plans and
 * which are complete. ActivityResult scores one activity, Done requires every completion
 * condition's score to be in range, and UserPlanWhere matches by post, whitelist, blacklist or
 * approved application. GetUndonePlan resolves assigned users through an external authority
 * service, checks Done for each one and pages the result in memory.
 */
using System.Collections.Generic;
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 培训计划
    /// </summary>
    public class PlanBFL
    {
        public static readonly PlanBFL Instance = new PlanBFL();

        /// <summary>
        /// strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetPlanDS(string strWhere)
        {
            string sql = "SELECT * FROM Plan";
            // A null strWhere throws at Trim; whitespace-only text means no filter.
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("Plan", sql);
        }

        /// <summary>
        /// 对象（type 1 计划，3 课程或单独考试；comeFromId 为其ID）的一类人员条件：
        /// conditionType 为底层机构类型ID（值为机构ID）、"4" 白名单或 "5" 黑名单（值为用户ID）
        /// </summary>
        public DataSet GetQueryConditionValue(int type, string conditionType, int comeFromId)
        {
            // For example, type 1, "4" and plan 7 list the whitelisted user IDs for plan 7.
            return SqlHelper.Query("QueryCondition",
                "SELECT ConditionValue FROM QueryCondition WHERE Type=@t AND ConditionType=@c AND ComeFromCon=@id ORDER BY ID",
                SqlHelper.P("@t", type), SqlHelper.P("@c", conditionType), SqlHelper.P("@id", comeFromId));
        }

        /// <summary>
        /// 以选中的底层机构、白名单和黑名单替换对象的全部人员条件（空项不保存）
        /// </summary>
        public void Set_Right_QueryCondition(int comeFromId, int type, string bottomOrgTypeId, string[] positionIds, string[] whiteUserIds, string[] blackUserIds)
        {
            // All conditions of this object are removed first, including kinds not supplied again.
            // The delete and each insert are separate statements, so rows written before a failure
            // stay.
            SqlHelper.Execute("DELETE FROM QueryCondition WHERE Type=@t AND ComeFromCon=@id",
                SqlHelper.P("@t", type), SqlHelper.P("@id", comeFromId));
            // Positions are stored under the bottom organisation type ID. Whitelists use "4" and
            // blacklists "5", the codes UserPlanWhere and GetUserListByPlanID read.
            AddQueryCondition(comeFromId, type, bottomOrgTypeId, positionIds);
            AddQueryCondition(comeFromId, type, "4", whiteUserIds);
            AddQueryCondition(comeFromId, type, "5", blackUserIds);
        }

        private void AddQueryCondition(int comeFromId, int type, string conditionType, string[] values)
        {
            // A null array throws here; an empty one adds nothing. Each value becomes its own
            // INSERT.
            foreach (string value in values)
            {
                if (!string.IsNullOrEmpty(value))
                {
                    SqlHelper.Execute("INSERT INTO QueryCondition (Type, ComeFromCon, ConditionType, ConditionValue) VALUES (@t, @id, @c, @v)",
                        SqlHelper.P("@t", type), SqlHelper.P("@id", comeFromId), SqlHelper.P("@c", conditionType), SqlHelper.P("@v", value));
                }
            }
        }

        /// <summary>
        /// 人员条件行（ConditionType、ConditionValue），strWhere 以 " and ..." 接在最后
        /// </summary>
        public DataTable GetQueryCondition(string strWhere)
        {
            // strWhere must begin with " and".
            return SqlHelper.Query("QueryCondition", "SELECT * FROM QueryCondition WHERE 1=1" + strWhere + " ORDER BY ID").Tables[0];
        }

        public Plan GetPlan(int planId)
        {
            // Deleted is not filtered, so soft-deleted plans still load.
            return SqlHelper.Model<Plan>("SELECT * FROM Plan WHERE PlanID=@id", SqlHelper.P("@id", planId));
        }

        /// <summary>
        /// 用户的计划（已启用、未删除）：人员条件（type 1）含其岗位或白名单含其本人且黑名单不含，或其申请已通过
        /// </summary>
        /// <summary>
        /// 用户（@u）在活动 v（计划 p 中）的成绩：学习为本计划中该课程的学习分钟数，作业为作业的最高分，考试为该类考试的最高分，未做为 -1
        /// </summary>
        internal const string ActivityResult = "CASE v.Type WHEN 1 THEN (SELECT COALESCE(SUM(l.TotalTime),0) FROM LearnTime l WHERE l.UserID=@u AND l.Module=3 AND l.ModuleID=p.PlanID AND l.CourseID=v.ActivityID)"
            + " WHEN 3 THEN (SELECT COALESCE(MAX(h.ExamMark),-1) FROM UserHomeWorkMark h WHERE h.UserID=@u AND h.HomeWorkID=v.ActivityID)"
            + " ELSE (SELECT COALESCE(MAX(m.ExamMark),-1) FROM UserExamMark m WHERE m.UserID=@u AND m.ExamID=v.ActivityID AND m.Type=v.Type) END";

        /// <summary>
        /// 计划 p 已由用户（@u）完成：有完成条件（ConditionType 不为 1），且每个完成条件的活动成绩都在其范围内
        /// </summary>
        private const string Done = " AND EXISTS (SELECT 1 FROM Conditions c WHERE c.PlanID=p.PlanID AND c.ConditionType<>1)"
            + " AND NOT EXISTS (SELECT 1 FROM Conditions c INNER JOIN Activity v ON v.ID=c.ActivityID WHERE c.PlanID=p.PlanID AND c.ConditionType<>1"
            + " AND NOT (" + ActivityResult + ">=CAST(c.GreaterEqual AS SIGNED) AND (COALESCE(c.LessThan,'')='' OR " + ActivityResult + "<CAST(c.LessThan AS SIGNED))))";

        /// <summary>
        /// AND binds tighter than OR, so this reads ((post or whitelist) and not blacklist) or
        /// approved application. A blacklisted user on the right post is excluded, but the same
        /// user with an IsPass=1 application is included. Post matching accepts any condition type
        /// other than '4' and '5'.
        /// </summary>
        private const string UserPlanWhere = " p.Deleted=0 AND p.State=1 AND ("
            + "(EXISTS (SELECT 1 FROM QueryCondition q WHERE q.Type=1 AND q.ComeFromCon=p.PlanID AND q.ConditionType NOT IN ('4','5') AND q.ConditionValue=@pos)"
            + " OR EXISTS (SELECT 1 FROM QueryCondition q WHERE q.Type=1 AND q.ComeFromCon=p.PlanID AND q.ConditionType='4' AND q.ConditionValue=@u))"
            + " AND NOT EXISTS (SELECT 1 FROM QueryCondition q WHERE q.Type=1 AND q.ComeFromCon=p.PlanID AND q.ConditionType='5' AND q.ConditionValue=@u)"
            + " OR EXISTS (SELECT 1 FROM ApplyPlan a WHERE a.PlanID=p.PlanID AND a.UserID=@u AND a.IsPass=1 AND a.Deleted=0))";

        public DataSet GetPlanOfUser(string userId, string positionId)
        {
            // Both @u and @pos must be bound because UserPlanWhere uses them.
            return SqlHelper.Query("Plan", "SELECT p.* FROM Plan p WHERE" + UserPlanWhere + " ORDER BY p.PlanID",
                SqlHelper.P("@u", userId), SqlHelper.P("@pos", positionId));
        }

        /// <summary>
        /// 用户已完成的计划（同下，不分页）：PlanID、TypeID、PlanName、BeginTime、EndTime、LastWriteTime
        /// </summary>
        public DataSet GetDonePlan(string userId, string positionId)
        {
            // Done follows UserPlanWhere, so only plans the user is assigned are checked for
            // completion.
            return SqlHelper.Query("Plan", DonePlanColumns + " FROM Plan p WHERE" + UserPlanWhere + Done + " ORDER BY p.PlanID",
                SqlHelper.P("@u", userId), SqlHelper.P("@pos", positionId));
        }

        /// <summary>
        /// Shared so that both GetDonePlan overloads return the same columns.
        /// </summary>
        private const string DonePlanColumns = "SELECT p.PlanID, p.TypeID, p.PlanName, p.BeginTime, p.EndTime, p.LastWriteTime";

        /// <summary>
        /// 用户已完成的计划：计划有完成条件（ConditionType 不为 1），且每个完成条件的活动成绩都在其范围内
        /// （学习为本计划中该课程的学习分钟数，考试、作业为最高分，未考为 -1）
        /// </summary>
        public DataTable GetDonePlan(string userId, string positionId, int pageSize, int pageIndex, out int dataCount, out int totalPage)
        {
            // Done needs at least one condition with ConditionType other than 1; a plan with none
            // never counts as done. Each such condition's score must be >= GreaterEqual and, when
            // LessThan is set, below it. With GreaterEqual 60, 75 minutes learned in this plan
            // passes, and an exam never taken scores -1 and fails.
            string from = " FROM Plan p WHERE" + UserPlanWhere + Done;
            return SqlHelper.Page("Plan", DonePlanColumns, from, " ORDER BY p.PlanID",
                pageSize, pageIndex, out dataCount, out totalPage, SqlHelper.P("@u", userId), SqlHelper.P("@pos", positionId)).Tables[1];
        }

        /// <summary>
        /// 分配了计划的用户ID：其人员条件（type 1）的岗位、白名单和黑名单交给权限服务求出
        /// </summary>
        public IList<string> GetUserListByPlanID(string planId)
        {
            string bottomType = "", positions = "", whites = "", blacks = "";
            // int.Parse means a non-numeric planId throws FormatException before any query runs.
            foreach (DataRow r in GetQueryCondition(" and type=1 and ComeFromCon=" + int.Parse(planId)).Rows)
            {
                string type = r["ConditionType"].ToString(), value = r["ConditionValue"].ToString();
                if (type == "4")
                {
                    whites += value + ",";
                }
                else if (type == "5")
                {
                    blacks += value + ",";
                }
                else
                {
                    // Each non-whitelist, non-blacklist row overwrites bottomType, so the last
                    // such row's type is what the service receives.
                    bottomType = type;
                    positions += value + ",";
                }
            }
            IList<string> list = new List<string>();
            // With no positions and no whitelist, nobody is assigned and the service is not
            // called; a blacklist alone assigns nobody.
            if (positions == "" && whites == "")
            {
                return list;
            }
            // Each list loses its trailing comma, for example "12,15," becomes "12,15". The
            // service decides who matches, and only each returned user's ID is kept.
            foreach (SMART_Authority.Model.User user in new AuthorityServiceClient().GetUserByPosition(bottomType, positions.TrimEnd(','), blacks.TrimEnd(','), whites.TrimEnd(',')))
            {
                list.Add(user.ID);
            }
            return list;
        }
    

        /// <summary>
        /// 分配了计划但未完成的用户（完成同 GetDonePlan：有完成条件且都已达到）：UserID, PlanName；pageIndex 从 1 起
        /// </summary>
        public DataTable GetUndonePlan(string planId, int pageSize, int pageIndex, out int total, out int pageCount)
        {
            // A pageIndex below 1 is treated as the first page.
            if (pageIndex < 1)
            {
                pageIndex = 1;
            }
            // Counts 1 when plan @p is complete for @u, otherwise 0.
            string done = "SELECT COUNT(*) FROM Plan p WHERE p.PlanID=@p" + Done;
            Plan plan = GetPlan(int.Parse(planId));
            DataTable dt = new DataTable("Plan");
            dt.Columns.Add("UserID", typeof(string));
            dt.Columns.Add("PlanName", typeof(string));
            // The user list comes only from QueryCondition, so users who reach the plan solely
            // through an approved ApplyPlan row are not checked. Each user costs one query.
            foreach (string userId in GetUserListByPlanID(planId))
            {
                if (SqlHelper.Count(done, SqlHelper.P("@p", plan.PlanID), SqlHelper.P("@u", userId)) == 0)
                {
                    dt.Rows.Add(userId, plan.PlanName);
                }
            }
            total = dt.Rows.Count;
            // Ceiling division: total 23 and pageSize 10 give (23+9)/10 = 3. pageSize must be
            // positive.
            pageCount = (total + pageSize - 1) / pageSize;
            // Clone copies the columns only; the loop imports just this page's rows.
            DataTable page = dt.Clone();
            // pageIndex 3 and pageSize 10 with total 23 import indices 20 to 22. A page past the
            // end returns an empty table.
            for (int i = (pageIndex - 1) * pageSize; i < total && i < pageIndex * pageSize; i++)
            {
                page.ImportRow(dt.Rows[i]);
            }
            return page;
        }

        /// <summary>
        /// 返回新计划的ID
        /// </summary>
        public int AddPlan(Plan model)
        {
            // Null nullable fields are stored as 0 by PlanParams.
            return SqlHelper.Insert("INSERT INTO Plan (TypeID, PlanName, Descrip, BeginTime, EndTime, IsCanApply, ApplyNum, State, StepType, Deleted, LastWriteTime)"
                + " VALUES (@TypeID, @PlanName, @Descrip, @BeginTime, @EndTime, @IsCanApply, @ApplyNum, @State, @StepType, @Deleted, @LastWriteTime)", PlanParams(model));
        }

        public void UpdatePlan(Plan model)
        {
            // Every column is rewritten, including State and Deleted, so the model must carry
            // their current values.
            SqlHelper.Execute("UPDATE Plan SET TypeID=@TypeID, PlanName=@PlanName, Descrip=@Descrip, BeginTime=@BeginTime, EndTime=@EndTime, IsCanApply=@IsCanApply, ApplyNum=@ApplyNum,"
                + " State=@State, StepType=@StepType, Deleted=@Deleted, LastWriteTime=@LastWriteTime WHERE PlanID=@PlanID", PlanParams(model));
        }

        private MySqlConnector.MySqlParameter[] PlanParams(Plan model)
        {
            // Nullable counts and flags fall back to 0. BeginTime, EndTime and LastWriteTime are
            // passed as given.
            return new MySqlConnector.MySqlParameter[]
            {
                SqlHelper.P("@PlanID", model.PlanID), SqlHelper.P("@TypeID", model.TypeID), SqlHelper.P("@PlanName", model.PlanName), SqlHelper.P("@Descrip", model.Descrip),
                SqlHelper.P("@BeginTime", model.BeginTime), SqlHelper.P("@EndTime", model.EndTime), SqlHelper.P("@IsCanApply", model.IsCanApply ?? 0), SqlHelper.P("@ApplyNum", model.ApplyNum ?? 0),
                SqlHelper.P("@State", model.State ?? 0), SqlHelper.P("@StepType", model.StepType ?? 0), SqlHelper.P("@Deleted", model.Deleted ?? 0), SqlHelper.P("@LastWriteTime", model.LastWriteTime)
            };
        }

        /// <summary>
        /// 只置 Deleted=1
        /// </summary>
        public void DeletePlan(int planId)
        {
            // Soft delete: UserPlanWhere and GetDataPageList skip the row, but GetPlan and
            // GetPlanList still return it.
            SqlHelper.Execute("UPDATE Plan SET Deleted=1, LastWriteTime=NOW() WHERE PlanID=@id", SqlHelper.P("@id", planId));
        }

        /// <summary>
        /// strWhere 以 " and ..." 接在条件后
        /// </summary>
        public IList<Plan> GetPlanList(string strWhere)
        {
            // strWhere must begin with " and", and deleted plans are included unless it filters
            // them.
            return SqlHelper.List<Plan>("SELECT * FROM Plan WHERE 1=1" + strWhere + " ORDER BY PlanID");
        }

        /// <summary>
        /// 未删除计划的一页（新的在前），strWhere 以 " and ..." 接在条件后：total 为符合条件的数目，rowCurrent 为本页行数
        /// </summary>
        public DataTable GetDataPageList(string strWhere, int pageSize, int pageIndex, out int total, out int rowCurrent)
        {
            int pageCount;
            // The page count is discarded; rowCurrent is the number of rows actually returned for
            // this page.
            DataTable dt = SqlHelper.Page("Plan", "SELECT *", " FROM Plan WHERE Deleted=0" + strWhere, " ORDER BY PlanID DESC", pageSize, pageIndex, out total, out pageCount).Tables[1];
            rowCurrent = dt.Rows.Count;
            return dt;
        }

        /// <summary>
        /// 计划中未配置（ActivityID 为 0）的活动数，线下活动无需配置
        /// </summary>
        public int GetUnSetActivityOfPlan(string planId)
        {
            // Offline activities (Type 4) are not counted. Two unset activities, one of them
            // offline, give 1.
            return SqlHelper.Count("SELECT COUNT(*) FROM Activity WHERE PlanID=@id AND Deleted=0 AND ActivityID=0 AND Type<>4", SqlHelper.P("@id", planId));
        }

        /// <summary>
        /// 计划的完成条件数（ConditionType 不为 1 活动通过）
        /// </summary>
        public int GetDoneConditionCountOfPlan(string planId)
        {
            // A result of 0 means Done can never mark the plan complete.
            return SqlHelper.Count("SELECT COUNT(*) FROM Conditions WHERE PlanID=@id AND ConditionType<>1", SqlHelper.P("@id", planId));
        }

        /// <summary>
        /// 1 启用，0 停用
        /// </summary>
        public void UpdateState(int planId, int state)
        {
            // UserPlanWhere only matches plans with State 1.
            SqlHelper.Execute("UPDATE Plan SET State=@s, LastWriteTime=NOW() WHERE PlanID=@id", SqlHelper.P("@s", state), SqlHelper.P("@id", planId));
        }

        public string GetPlanExemSetName(int planExamSetId)
        {
            // A null result becomes an empty string.
            return (string)SqlHelper.Scalar("SELECT ExamName FROM PlanExamSet WHERE ExamID=@id", SqlHelper.P("@id", planExamSetId)) ?? "";
        }

        public string GetPlanHomeWorkSetName(int homeWorkSetId)
        {
            // Same lookup for homework sets; a null result becomes an empty string.
            return (string)SqlHelper.Scalar("SELECT HomeWorkName FROM HomeWorkSet WHERE HomeWorkID=@id", SqlHelper.P("@id", homeWorkSetId)) ?? "";
        }
    }
}
