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

        /// <summary>
        /// 从课程题库中随机取 count 道某题型（1..5）某难度（1..3）的启用试题的 ThemaID（题不足时少于 count）
        /// </summary>
        public int[] ExamMessage(int courseId, int count, int questionType, int difficulty)
        {
            DataTable dt = SqlHelper.Query("ExamQuestion", "SELECT ThemaID FROM ExamQuestion WHERE CourseID=@c AND Type=@t AND Difficulty=@d AND State=1 AND Deleted=0"
                + " ORDER BY RAND() LIMIT @n", SqlHelper.P("@c", courseId), SqlHelper.P("@t", questionType), SqlHelper.P("@d", difficulty),
                SqlHelper.P("@n", count)).Tables[0];
            int[] ids = new int[dt.Rows.Count];
            for (int i = 0; i < ids.Length; i++)
            {
                ids[i] = int.Parse(dt.Rows[i]["ThemaID"].ToString());
            }
            return ids;
        }

        /// <summary>
        /// 按新的及格分重算单独考试已交卷成绩的 IsPass（1 通过，2 未通过）
        /// </summary>
        public void SynchronizationUserExam(int examId, int passMark)
        {
            SqlHelper.Execute("UPDATE UserExamMark SET IsPass=IF(ExamMark>=@p, 1, 2) WHERE ExamID=@id AND Type=4 AND ExamMark>=0",
                SqlHelper.P("@p", passMark), SqlHelper.P("@id", examId));
        }

        /// <summary>
        /// 用户是否为单独考试的考生（>0 为是）
        /// </summary>
        public int SelectUserAloneExam(string userId, int examId)
        {
            return SqlHelper.Count("SELECT COUNT(*) FROM AloneExamUsers WHERE UserID=@u AND ExamID=@id", SqlHelper.P("@u", userId), SqlHelper.P("@id", examId));
        }
    }
}
