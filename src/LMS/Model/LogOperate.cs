/*
 * One operation log entry: who (UserId) did which operation on which object, its result and time,
 * the module, function and subsystem involved, and free-text detail.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 操作日志
    /// </summary>
    [Serializable]
    public class LogOperate
    {
        public int ID { get; set; }
        public string UserId { get; set; }
        public string OperateName { get; set; }
        public string ObjectName { get; set; }
        public string OperateResult { get; set; }
        public DateTime OperateDateTime { get; set; }
        public string OperateModule { get; set; }
        public string OperateFunction { get; set; }
        public string OperateSubSys { get; set; }
        public string OperateDetail { get; set; }
    }
}
