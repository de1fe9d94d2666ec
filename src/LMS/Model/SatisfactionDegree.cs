/*
 * One user's satisfaction rating (Degree) for one object, chosen by ObjectType and ObjectID
 * together, with its last write time.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 满意度评价：ObjectType 0 资源库、1 课程、2 执照、3 计划
    /// </summary>
    [Serializable]
    public class SatisfactionDegree
    {
        public string UserID { get; set; }
        public int? ObjectType { get; set; }
        public int? ObjectID { get; set; }
        public int? Degree { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
