using System.Data;
using LMS.DAL;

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
            return SqlHelper.Query("QueryCondition",
                "SELECT ConditionValue FROM QueryCondition WHERE Type=@t AND ConditionType=@c AND ComeFromCon=@id ORDER BY ID",
                SqlHelper.P("@t", type), SqlHelper.P("@c", conditionType), SqlHelper.P("@id", comeFromId));
        }

        /// <summary>
        /// 以选中的底层机构、白名单和黑名单替换对象的全部人员条件（空项不保存）
        /// </summary>
        public void Set_Right_QueryCondition(int comeFromId, int type, string bottomOrgTypeId, string[] positionIds, string[] whiteUserIds, string[] blackUserIds)
        {
            SqlHelper.Execute("DELETE FROM QueryCondition WHERE Type=@t AND ComeFromCon=@id",
                SqlHelper.P("@t", type), SqlHelper.P("@id", comeFromId));
            AddQueryCondition(comeFromId, type, bottomOrgTypeId, positionIds);
            AddQueryCondition(comeFromId, type, "4", whiteUserIds);
            AddQueryCondition(comeFromId, type, "5", blackUserIds);
        }

        private void AddQueryCondition(int comeFromId, int type, string conditionType, string[] values)
        {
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
            return SqlHelper.Query("QueryCondition", "SELECT * FROM QueryCondition WHERE 1=1" + strWhere + " ORDER BY ID").Tables[0];
        }
    }
}
