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
            SqlHelper.Execute("INSERT INTO LogOperate (UserId, OperateName, OperateDetail, OperateResult, OperateModule, OperateFunction, OperateSubSys, ObjectName, OperateDateTime)"
                + " VALUES (@UserId, @OperateName, @OperateDetail, @OperateResult, @OperateModule, @OperateFunction, @OperateSubSys, @ObjectName, @OperateDateTime)",
                SqlHelper.P("@UserId", model.UserId), SqlHelper.P("@OperateName", model.OperateName), SqlHelper.P("@OperateDetail", model.OperateDetail),
                SqlHelper.P("@OperateResult", model.OperateResult), SqlHelper.P("@OperateModule", model.OperateModule), SqlHelper.P("@OperateFunction", model.OperateFunction),
                SqlHelper.P("@OperateSubSys", model.OperateSubSys), SqlHelper.P("@ObjectName", model.ObjectName), SqlHelper.P("@OperateDateTime", model.OperateDateTime));
        }
    }
}
