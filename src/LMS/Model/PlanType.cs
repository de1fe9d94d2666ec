/*
 * One node of a plan-type tree: ParentID points to the parent type, FullCode holds a code string,
 * and Deleted flags removed types.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 计划类型
    /// </summary>
    [Serializable]
    public class PlanType
    {
        public int? TypeID { get; set; }
        public int? ParentID { get; set; }
        public string Name { get; set; }
        public string Descrip { get; set; }
        public string FullCode { get; set; }
        public int? Deleted { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
