using System.Collections.Generic;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 课程
    /// </summary>
    public class CourseBFL
    {
        public static readonly CourseBFL Instance = new CourseBFL();

        /// <summary>
        /// 课程列表，strWhere 以 " and ..." 接在条件后
        /// </summary>
        public IList<Course> GetCourseList(string strWhere)
        {
            return SqlHelper.List<Course>("SELECT * FROM Course WHERE 1=1" + strWhere);
        }
    }
}
