using System.Data;
using LMS.DAL;

namespace LMS.BFL
{
    /// <summary>
    /// 公告，以及管理首页的统计
    /// </summary>
    public class AfficheBFL
    {
        public static readonly AfficheBFL Instance = new AfficheBFL();

        /// <summary>
        /// 管理首页的七个统计数，每行一个，列 cont：
        /// 0 待审核课程申请，1 待审核计划申请，2 待审核执照申请，3 正在进行的考试，
        /// 4 正在进行的计划，5 需要阅卷的考试，6 正在进行的调查
        /// </summary>
        public DataSet SysNum()
        {
            string sql = "SELECT 0 AS n, COUNT(*) AS cont FROM ApplyCourse a INNER JOIN Course b ON b.CourseID=a.ApplyCourseID"
                + " WHERE a.Deleted=0 AND a.AuditID=0"
                + " UNION ALL SELECT 1, COUNT(*) FROM ApplyPlan a INNER JOIN Plan c ON c.PlanID=a.PlanID"
                + " WHERE a.Deleted=0 AND c.Deleted=0 AND c.State=1 AND c.EndTime>=NOW() AND a.IsPass=0"
                + " UNION ALL SELECT 2, COUNT(*) FROM ApplyLicense a INNER JOIN License b ON b.ID=a.LicenseID"
                + " WHERE a.states=0 AND b.Deleted=0"
                + " UNION ALL SELECT 3, COUNT(*) FROM AloneExamSet WHERE state=1 AND StartTime<=NOW() AND EndTime>=NOW()"
                + " UNION ALL SELECT 4, COUNT(*) FROM Plan WHERE State=1 AND Deleted=0 AND BeginTime<=NOW() AND EndTime>=NOW()"
                + " UNION ALL SELECT 5,"
                + " (SELECT COUNT(*) FROM UserExamMark m INNER JOIN ExemOptionsSetting s ON s.ExamID=m.ExamID"
                + " WHERE m.Type=1 AND m.ExamMark>=0 AND m.state=0 AND s.Answer>0)"
                + " + (SELECT COUNT(*) FROM UserExamMark m INNER JOIN PlanExamSet s ON s.ExamID=m.ExamID"
                + " WHERE m.Type=2 AND m.ExamMark>=0 AND m.state=0 AND s.Answer>0)"
                + " + (SELECT COUNT(*) FROM UserExamMark m INNER JOIN AloneExamSet s ON s.ExamID=m.ExamID"
                + " WHERE m.Type=4 AND m.ExamMark>=0 AND m.state=0 AND s.Answer>0)"
                + " UNION ALL SELECT 6, COUNT(*) FROM Survey WHERE State=1 AND Maturity>NOW()"
                + " ORDER BY n";
            return SqlHelper.Query("SysNum", sql);
        }

        /// <summary>
        /// 最新的 top 条未到期公告
        /// </summary>
        public DataSet GetAfficheName(int top)
        {
            return SqlHelper.Query("Affiche",
                "SELECT AfficheID, Title, Publisher, PublishTime FROM Affiche"
                + " WHERE MatureTime IS NULL OR MatureTime>=NOW() ORDER BY PublishTime DESC LIMIT @top",
                SqlHelper.P("@top", top));
        }
    }
}
