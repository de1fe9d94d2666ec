using System.Data;
using LMS.DAL;

namespace LMS.BFL
{
    /// <summary>
    /// 课程申请
    /// </summary>
    public class ApplyCourseBFL
    {
        public static readonly ApplyCourseBFL Instance = new ApplyCourseBFL();

        /// <summary>
        /// 审核用的申请列表：a 为 ApplyCourse，b 为 Course；AuditState 为审核状态的文字
        /// </summary>
        public DataSet GetAppApplyCourse(string strWhere)
        {
            string sql = "SELECT a.ID, a.ApplierID, a.ApplyCourseID, b.Name, a.ApplyCourseAetiology, a.ApplyTime,"
                + " a.AuditID, CASE a.AuditID WHEN 0 THEN '未审核' WHEN 1 THEN '通过' ELSE '未通过' END AS AuditState,"
                + " a.AuditerID, a.AuditTime, a.AuditCause"
                + " FROM ApplyCourse a INNER JOIN Course b ON b.CourseID=a.ApplyCourseID";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("ApplyCourse", sql);
        }
    }
}
