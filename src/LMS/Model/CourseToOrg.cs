/*
 * Links a course to an org; Id and OrgId are strings while CourseId is int?.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 岗位（组织）的课程
    /// </summary>
    [Serializable]
    public class CourseToOrg
    {
        public string Id { get; set; }
        public int? CourseId { get; set; }
        public string OrgId { get; set; }
    }
}
