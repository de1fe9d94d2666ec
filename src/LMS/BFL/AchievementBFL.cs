using System.Data;
using LMS.DAL;
using LMS.Model;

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

        /// <summary>
        /// 考生在某类别（1 课程、4 单独）某考试中的是否通过（IsPass，1 为通过），未考过则无行
        /// </summary>
        public DataSet WhetherPassExam(string userId, int examId, int type)
        {
            return SqlHelper.Query("UserExamMark", "SELECT IsPass FROM UserExamMark WHERE UserID=@u AND ExamID=@e AND Type=@t ORDER BY ID DESC",
                SqlHelper.P("@u", userId), SqlHelper.P("@e", examId), SqlHelper.P("@t", type));
        }

        /// <summary>
        /// 考生在某考试中的成绩行（ID、ExamMark、ReExamTime、IsCurrentFinish、state、usetime），未考过则无行
        /// </summary>
        public DataSet FindExamMsg(string userId, int examId, int type)
        {
            return SqlHelper.Query("UserExamMark", "SELECT ID, ExamMark, ReExamTime, IsCurrentFinish, state, UseTime AS usetime FROM UserExamMark"
                + " WHERE UserID=@u AND ExamID=@e AND Type=@t ORDER BY ID DESC",
                SqlHelper.P("@u", userId), SqlHelper.P("@e", examId), SqlHelper.P("@t", type));
        }

        private static MySqlConnector.MySqlParameter[] MarkParameters(UserExamMark model)
        {
            return new MySqlConnector.MySqlParameter[]
            {
                SqlHelper.P("@ID", model.ID), SqlHelper.P("@UserID", model.UserID), SqlHelper.P("@ExamID", model.ExamID), SqlHelper.P("@Type", model.Type),
                SqlHelper.P("@ExamMark", model.ExamMark), SqlHelper.P("@ExamTime", model.ExamTime), SqlHelper.P("@IsPass", model.IsPass),
                SqlHelper.P("@IsCurrentFinish", model.IsCurrentFinish), SqlHelper.P("@ReExamTime", model.ReExamTime), SqlHelper.P("@UseTime", model.UseTime),
                SqlHelper.P("@state", model.state), SqlHelper.P("@LastWriteTime", model.LastWriteTime)
            };
        }

        /// <summary>
        /// 开考时新增考生的成绩行，返回新的 ID
        /// </summary>
        public int AddAchievement(UserExamMark model)
        {
            return SqlHelper.Insert("INSERT INTO UserExamMark (UserID, ExamID, Type, ExamMark, ExamTime, IsPass, IsCurrentFinish, ReExamTime, UseTime, state, LastWriteTime)"
                + " VALUES (@UserID, @ExamID, @Type, @ExamMark, @ExamTime, @IsPass, @IsCurrentFinish, @ReExamTime, @UseTime, @state, @LastWriteTime)", MarkParameters(model));
        }

        /// <summary>
        /// 重新开考时按 ID 改写考生的成绩行
        /// </summary>
        public void UpdateAchievement(UserExamMark model)
        {
            SqlHelper.Execute("UPDATE UserExamMark SET UserID=@UserID, ExamID=@ExamID, Type=@Type, ExamMark=@ExamMark, ExamTime=@ExamTime, IsPass=@IsPass,"
                + " IsCurrentFinish=@IsCurrentFinish, ReExamTime=@ReExamTime, UseTime=@UseTime, state=@state, LastWriteTime=@LastWriteTime WHERE ID=@ID", MarkParameters(model));
        }

        /// <summary>
        /// 交卷：写入成绩与是否通过，并记本次考试已结束（IsCurrentFinish=1）；返回改动的行数
        /// </summary>
        public int Modify(int id, int mark, int isPass)
        {
            return SqlHelper.Execute("UPDATE UserExamMark SET ExamMark=@m, IsPass=@p, IsCurrentFinish=1, LastWriteTime=NOW() WHERE ID=@id",
                SqlHelper.P("@m", mark), SqlHelper.P("@p", isPass), SqlHelper.P("@id", id));
        }

        /// <summary>
        /// 删除考生在某考试中的全部答案（按 ExamNameID、UserID、Type）
        /// </summary>
        public void DeleteAchievement(UserAnswer model)
        {
            SqlHelper.Execute("DELETE FROM UserAnswer WHERE ExamNameID=@e AND UserID=@u AND Type=@t",
                SqlHelper.P("@e", model.ExamNameID), SqlHelper.P("@u", model.UserID), SqlHelper.P("@t", model.Type));
        }

        /// <summary>
        /// 为试卷中的一道题新增考生答案行
        /// </summary>
        public void InsertAnswer(UserAnswer model)
        {
            SqlHelper.Execute("INSERT INTO UserAnswer (UserID, ExamNameID, ThemaID, Type, Answer, LastWriteTime) VALUES (@u, @e, @q, @t, @a, NOW())",
                SqlHelper.P("@u", model.UserID), SqlHelper.P("@e", model.ExamNameID), SqlHelper.P("@q", model.ThemaID), SqlHelper.P("@t", model.Type),
                SqlHelper.P("@a", model.Answer));
        }

        /// <summary>
        /// 保存考生对一道题的答案，返回找到的行数
        /// </summary>
        public int ModifyAnswer(UserAnswer model)
        {
            return SqlHelper.Execute("UPDATE UserAnswer SET Answer=@a, LastWriteTime=NOW() WHERE ThemaID=@q AND ExamNameID=@e AND UserID=@u AND Type=@t",
                SqlHelper.P("@a", model.Answer), SqlHelper.P("@q", model.ThemaID), SqlHelper.P("@e", model.ExamNameID), SqlHelper.P("@u", model.UserID),
                SqlHelper.P("@t", model.Type));
        }

        /// <summary>
        /// 考生答卷中的试题（ThemaID），按出题顺序；用于继续未完成的考试
        /// </summary>
        public DataSet GetExamAnswerThemaId(int examId, string userId, int type)
        {
            return SqlHelper.Query("UserAnswer", "SELECT ThemaID FROM UserAnswer WHERE ExamNameID=@e AND UserID=@u AND Type=@t ORDER BY ID",
                SqlHelper.P("@e", examId), SqlHelper.P("@u", userId), SqlHelper.P("@t", type));
        }

        /// <summary>
        /// 统一试卷的试题（SameQuestion），strWhere 为条件本身，按出题顺序
        /// </summary>
        public DataSet GetSameQuestionDataSet(string strWhere)
        {
            return SqlHelper.Query("SameQuestion", "SELECT ThemaID, CourseID, Type FROM SameQuestion WHERE " + strWhere + " ORDER BY ID");
        }

        private const string QuestionSql = "SELECT q.ThemaID, q.Question, q.Type, q.Answer, q.Mark, o.Content, o.OptionType FROM ExamQuestion q"
            + " LEFT JOIN ExamOptions o ON o.ThemaID=q.ThemaID";

        /// <summary>
        /// 一道试题及其选项，每个选项一行（A..H）
        /// </summary>
        public DataSet FindQuestion(int themaId)
        {
            return SqlHelper.Query("ExamQuestion", QuestionSql + " WHERE q.ThemaID=@q ORDER BY o.OptionID", SqlHelper.P("@q", themaId));
        }

        /// <summary>
        /// 多道试题（ThemaID 以逗号分隔）及其选项，每个选项一行
        /// </summary>
        public DataSet FindQuestion(string themaIds)
        {
            return SqlHelper.Query("ExamQuestion", QuestionSql + " WHERE FIND_IN_SET(q.ThemaID, @q) ORDER BY q.ThemaID, o.OptionID", SqlHelper.P("@q", themaIds));
        }

        /// <summary>
        /// 试题的正确答案（Answer）与题型（Type）
        /// </summary>
        public DataSet FindAnswerAndMark(int themaId)
        {
            return SqlHelper.Query("ExamQuestion", "SELECT Answer, Type FROM ExamQuestion WHERE ThemaID=@q", SqlHelper.P("@q", themaId));
        }

        /// <summary>
        /// 考试各题型每题分数（Radio、Check、Options、Answer、Cloze）；无行则按题数自动计分
        /// </summary>
        public DataSet SelectSetMark(int examId, int type)
        {
            return SqlHelper.Query("ExamQuestionMark", "SELECT Radio, `Check`, Options, Answer, Cloze FROM ExamQuestionMark WHERE ExamID=@e AND Type=@t",
                SqlHelper.P("@e", examId), SqlHelper.P("@t", type));
        }

        /// <summary>
        /// 考生已获准的选修课中设有考试的课程及其考试，列同 ApplyCourseBFL.GetCourseAndExam（首页把两者的行合在一张表里）：
        /// CourseID、ExamID、Name、AuditTime、ExamTime、ExamMark、ispass、ExamDate、IsCanRetry
        /// </summary>
        public DataSet GetCourseByUserID(string userId)
        {
            return SqlHelper.Query("Course", "SELECT c.CourseID, s.ExamID, c.Name, a.AuditTime, m.ExamTime, m.ExamMark, m.IsPass AS ispass, s.ExamDate, s.IsCanRetry"
                + " FROM ApplyCourse a INNER JOIN Course c ON c.CourseID=a.ApplyCourseID"
                + " INNER JOIN ExemOptionsSetting s ON s.CourseID=c.CourseID"
                + " LEFT JOIN UserExamMark m ON m.ExamID=s.ExamID AND m.Type=1 AND m.UserID=a.ApplierID"
                + " WHERE a.ApplierID=@u AND a.AuditID=1 AND a.Deleted=0 AND c.Deleted=0 ORDER BY c.CourseID",
                SqlHelper.P("@u", userId));
        }

        /// <summary>
        /// 考生参加的单独考试：ExamID、ExamName、StartTime、EndTime、ExamMark、ispass、ExamTime、state
        /// </summary>
        public DataSet SelectExamMessage(string userId)
        {
            return SqlHelper.Query("AloneExamSet", "SELECT a.ExamID, a.ExamName, a.StartTime, a.EndTime, m.ExamMark, m.IsPass AS ispass, a.ExamTime, a.state"
                + " FROM AloneExamSet a INNER JOIN AloneExamUsers u ON u.ExamID=a.ExamID AND u.UserID=@u"
                + " LEFT JOIN UserExamMark m ON m.ExamID=a.ExamID AND m.Type=4 AND m.UserID=u.UserID ORDER BY a.ExamID DESC",
                SqlHelper.P("@u", userId));
        }
    }
}
