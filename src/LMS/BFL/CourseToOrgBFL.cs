/*
 * Reads and replaces the course links of an organization, one statement per row; the class keeps
 * no state, so the single shared instance serves every caller.
 */
using System.Collections.Generic;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 岗位（组织）的课程
    /// </summary>
    public class CourseToOrgBFL
    {
        public static readonly CourseToOrgBFL Instance = new CourseToOrgBFL();

        /// <summary>
        /// strWhere 以 " and ..." 接在条件后
        /// </summary>
        public IList<CourseToOrg> GetCourseToOrgList(string strWhere)
        {
            // The fixed 1=1 lets an empty strWhere return every row, and lets a non-empty one
            // begin with " and".
            return SqlHelper.List<CourseToOrg>("SELECT * FROM CourseToOrg WHERE 1=1" + strWhere);
        }

        /// <summary>
        /// 以 list 替换组织 orgId 的全部课程
        /// </summary>
        public void AddCourseToOrg(IList<CourseToOrg> list, string orgId)
        {
            // The delete is keyed on the orgId argument, but each insert takes the row's own
            // OrgId. A row whose OrgId differs from orgId is therefore stored under that other
            // organization. An empty list leaves orgId with no courses.
            SqlHelper.Execute("DELETE FROM CourseToOrg WHERE OrgId=@OrgId", SqlHelper.P("@OrgId", orgId));
            foreach (CourseToOrg cto in list)
            {
                SqlHelper.Execute("INSERT INTO CourseToOrg (Id, CourseId, OrgId) VALUES (@Id, @CourseId, @OrgId)",
                    SqlHelper.P("@Id", cto.Id), SqlHelper.P("@CourseId", cto.CourseId), SqlHelper.P("@OrgId", cto.OrgId));
            }
        }
    }
}
