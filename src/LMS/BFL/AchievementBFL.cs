using System.Data;
using LMS.DAL;

namespace LMS.BFL
{
    /// <summary>
    /// 考试成绩、答卷与题库统计
    /// </summary>
    public class AchievementBFL
    {
        public static readonly AchievementBFL Instance = new AchievementBFL();

        /// <summary>
        /// 课程题库中启用的题数：15 行，按题型 1..5 × 难度 1..3 排列，第 0 列为题数（无题为 0）
        /// </summary>
        public DataSet FindExamNum(int courseId)
        {
            return SqlHelper.Query("ExamQuestion", "SELECT (SELECT COUNT(*) FROM ExamQuestion q WHERE q.CourseID=@c AND q.State=1 AND q.Deleted=0"
                + " AND q.Type=t.Type AND q.Difficulty=d.Difficulty) AS num, t.Type, d.Difficulty"
                + " FROM (SELECT 1 AS Type UNION ALL SELECT 2 UNION ALL SELECT 3 UNION ALL SELECT 4 UNION ALL SELECT 5) t"
                + " CROSS JOIN (SELECT 1 AS Difficulty UNION ALL SELECT 2 UNION ALL SELECT 3) d ORDER BY t.Type, d.Difficulty",
                SqlHelper.P("@c", courseId));
        }
    }
}
