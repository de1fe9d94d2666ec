/*
 * Operation log in LogOperate: one insert per logged operation with every column taken from the
 * model, and a filtered read.
 */
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 操作日志
    /// </summary>
    public class LogOperateBFL
    {
        public static readonly LogOperateBFL Instance = new LogOperateBFL();

        public void AddLogOperate(LogOperate model)
        {
            // OperateDateTime comes from the model as given; the database clock is not used, so
            // the caller must set it.
            SqlHelper.Execute("INSERT INTO LogOperate (UserId, OperateName, OperateDetail, OperateResult, OperateModule, OperateFunction, OperateSubSys, ObjectName, OperateDateTime)"
                + " VALUES (@UserId, @OperateName, @OperateDetail, @OperateResult, @OperateModule, @OperateFunction, @OperateSubSys, @ObjectName, @OperateDateTime)",
                SqlHelper.P("@UserId", model.UserId), SqlHelper.P("@OperateName", model.OperateName), SqlHelper.P("@OperateDetail", model.OperateDetail),
                SqlHelper.P("@OperateResult", model.OperateResult), SqlHelper.P("@OperateModule", model.OperateModule), SqlHelper.P("@OperateFunction", model.OperateFunction),
                SqlHelper.P("@OperateSubSys", model.OperateSubSys), SqlHelper.P("@ObjectName", model.ObjectName), SqlHelper.P("@OperateDateTime", model.OperateDateTime));
        }
    

        /// <summary>
        /// strWhere 以 and 开头，接在 WHERE 1=1 之后
        /// </summary>
        public System.Collections.Generic.IList<LogOperate> GetLogOperateList(string strWhere)
        {
            // strWhere must start with "and". Rows come back in ascending ID order.
            return SqlHelper.List<LogOperate>("SELECT * FROM LogOperate WHERE 1=1 " + strWhere + " ORDER BY ID");
        }
    }
}
