/*
 * Data access for exam marks, answer sheets and question-bank statistics. Marks for all four exam
 * kinds share UserExamMark, told apart by Type (1 course, 2 plan, 3 ability, 4 alone), with ExamID
 * pointing into ExemOptionsSetting, PlanExamSet, AbilitiesExamSet or AloneExamSet. Answers sit in
 * UserAnswer, keyed by ExamNameID, UserID and Type. A mark row is created or rewritten at the
 * start, closed by Modify with the objective mark, and raised by UpdateMark after essay marking.
 * Queries treat ExamMark >= 0 as a submitted mark.
 */
using System.Collections.Generic;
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
            // Cross joins derived tables of five types and three difficulties into 15 pairs, then
            // counts matching questions per pair with a correlated subquery, so empty pairs still
            // appear with 0. The row index is (Type-1)*3 + (Difficulty-1); for example, type 2 at
            // difficulty 3 is row 5.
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
            // ORDER BY RAND() shuffles the matching questions and LIMIT keeps the first count of
            // them. A count of 0 returns an empty array.
            DataTable dt = SqlHelper.Query("ExamQuestion", "SELECT ThemaID FROM ExamQuestion WHERE CourseID=@c AND Type=@t AND Difficulty=@d AND State=1 AND Deleted=0"
                + " ORDER BY RAND() LIMIT @n", SqlHelper.P("@c", courseId), SqlHelper.P("@t", questionType), SqlHelper.P("@d", difficulty),
                SqlHelper.P("@n", count)).Tables[0];
            int[] ids = new int[dt.Rows.Count];
            for (int i = 0; i < ids.Length; i++)
            {
                // Parsing through ToString works whatever numeric type the column comes back as.
                ids[i] = int.Parse(dt.Rows[i]["ThemaID"].ToString());
            }
            return ids;
        }

        /// <summary>
        /// 按新的及格分重算单独考试已交卷成绩的 IsPass（1 通过，2 未通过）
        /// </summary>
        public void SynchronizationUserExam(int examId, int passMark)
        {
            // Only alone exams (Type 4) with a mark of 0 or more are touched. For example, with
            // passMark 60 a mark of 60 becomes 1 and 59 becomes 2.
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
            // Newest first by ID, so the first row is the latest sitting when there are several.
            return SqlHelper.Query("UserExamMark", "SELECT IsPass FROM UserExamMark WHERE UserID=@u AND ExamID=@e AND Type=@t ORDER BY ID DESC",
                SqlHelper.P("@u", userId), SqlHelper.P("@e", examId), SqlHelper.P("@t", type));
        }

        /// <summary>
        /// 考生在某考试中的成绩行（ID、ExamMark、IsPass、ReExamTime、IsCurrentFinish、state、usetime），未考过则无行
        /// </summary>
        public DataSet FindExamMsg(string userId, int examId, int type)
        {
            return SqlHelper.Query("UserExamMark", "SELECT ID, ExamMark, IsPass, ReExamTime, IsCurrentFinish, state, UseTime AS usetime FROM UserExamMark"
                + " WHERE UserID=@u AND ExamID=@e AND Type=@t ORDER BY ID DESC",
                SqlHelper.P("@u", userId), SqlHelper.P("@e", examId), SqlHelper.P("@t", type));
        }

        /// <summary>
        /// One parameter per model field, named as both statements below use them, so the INSERT
        /// and UPDATE bind from the same list.
        /// </summary>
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
            // Every column is taken from the model, so the caller sets the starting values such as
            // ExamMark, IsCurrentFinish and state. The ID comes back from SqlHelper.Insert.
            return SqlHelper.Insert("INSERT INTO UserExamMark (UserID, ExamID, Type, ExamMark, ExamTime, IsPass, IsCurrentFinish, ReExamTime, UseTime, state, LastWriteTime)"
                + " VALUES (@UserID, @ExamID, @Type, @ExamMark, @ExamTime, @IsPass, @IsCurrentFinish, @ReExamTime, @UseTime, @state, @LastWriteTime)", MarkParameters(model));
        }

        /// <summary>
        /// 重新开考时按 ID 改写考生的成绩行
        /// </summary>
        public void UpdateAchievement(UserExamMark model)
        {
            // Rewrites every column but ID with whatever the model holds, so a partly filled model
            // overwrites stored values.
            SqlHelper.Execute("UPDATE UserExamMark SET UserID=@UserID, ExamID=@ExamID, Type=@Type, ExamMark=@ExamMark, ExamTime=@ExamTime, IsPass=@IsPass,"
                + " IsCurrentFinish=@IsCurrentFinish, ReExamTime=@ReExamTime, UseTime=@UseTime, state=@state, LastWriteTime=@LastWriteTime WHERE ID=@ID", MarkParameters(model));
        }

        /// <summary>
        /// 交卷：写入成绩与是否通过，并记本次考试已结束（IsCurrentFinish=1）；返回改动的行数
        /// </summary>
        public int Modify(int id, int mark, int isPass)
        {
            // Stores the mark, IsPass and the finished flag in one statement, so a finished
            // sitting always carries its mark. An unknown id matches no row.
            return SqlHelper.Execute("UPDATE UserExamMark SET ExamMark=@m, IsPass=@p, IsCurrentFinish=1, LastWriteTime=NOW() WHERE ID=@id",
                SqlHelper.P("@m", mark), SqlHelper.P("@p", isPass), SqlHelper.P("@id", id));
        }

        /// <summary>
        /// 删除考生在某考试中的全部答案（按 ExamNameID、UserID、Type）
        /// </summary>
        public void DeleteAchievement(UserAnswer model)
        {
            // ThemaID is not in the condition, so every answer of that user, exam and type is
            // removed.
            SqlHelper.Execute("DELETE FROM UserAnswer WHERE ExamNameID=@e AND UserID=@u AND Type=@t",
                SqlHelper.P("@e", model.ExamNameID), SqlHelper.P("@u", model.UserID), SqlHelper.P("@t", model.Type));
        }

        /// <summary>
        /// 为试卷中的一道题新增考生答案行
        /// </summary>
        public void InsertAnswer(UserAnswer model)
        {
            // The database clock stamps LastWriteTime. The Mark column is left for essay marking.
            SqlHelper.Execute("INSERT INTO UserAnswer (UserID, ExamNameID, ThemaID, Type, Answer, LastWriteTime) VALUES (@u, @e, @q, @t, @a, NOW())",
                SqlHelper.P("@u", model.UserID), SqlHelper.P("@e", model.ExamNameID), SqlHelper.P("@q", model.ThemaID), SqlHelper.P("@t", model.Type),
                SqlHelper.P("@a", model.Answer));
        }

        /// <summary>
        /// 保存考生对一道题的答案，返回找到的行数
        /// </summary>
        public int ModifyAnswer(UserAnswer model)
        {
            // Matches on question, exam, user and type together. A result of 0 means the sheet has
            // no row for that question.
            return SqlHelper.Execute("UPDATE UserAnswer SET Answer=@a, LastWriteTime=NOW() WHERE ThemaID=@q AND ExamNameID=@e AND UserID=@u AND Type=@t",
                SqlHelper.P("@a", model.Answer), SqlHelper.P("@q", model.ThemaID), SqlHelper.P("@e", model.ExamNameID), SqlHelper.P("@u", model.UserID),
                SqlHelper.P("@t", model.Type));
        }

        /// <summary>
        /// 考生答卷中的试题（ThemaID），按出题顺序；用于继续未完成的考试
        /// </summary>
        public DataSet GetExamAnswerThemaId(int examId, string userId, int type)
        {
            // ORDER BY ID replays the order in which the answer rows were inserted.
            return SqlHelper.Query("UserAnswer", "SELECT ThemaID FROM UserAnswer WHERE ExamNameID=@e AND UserID=@u AND Type=@t ORDER BY ID",
                SqlHelper.P("@e", examId), SqlHelper.P("@u", userId), SqlHelper.P("@t", type));
        }

        /// <summary>
        /// 统一试卷的试题（SameQuestion），strWhere 为条件本身，按出题顺序
        /// </summary>
        public DataSet GetSameQuestionDataSet(string strWhere)
        {
            // strWhere follows WHERE directly, so it must be a complete condition, not an " and
            // ..." fragment.
            return SqlHelper.Query("SameQuestion", "SELECT ThemaID, CourseID, Type FROM SameQuestion WHERE " + strWhere + " ORDER BY ID");
        }

        /// <summary>
        /// The LEFT JOIN keeps questions without options; they yield one row with null Content and
        /// OptionType.
        /// </summary>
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
            // FIND_IN_SET matches ThemaID against the comma list as text, e.g. "12,7,30". A space
            // after a comma stops that item matching. Rows are grouped in ThemaID order, not in
            // list order.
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
            // `Check` is quoted because CHECK is a MySQL keyword. Type is the exam kind, so course
            // and plan exams with the same ExamID do not mix.
            return SqlHelper.Query("ExamQuestionMark", "SELECT Radio, `Check`, Options, Answer, Cloze FROM ExamQuestionMark WHERE ExamID=@e AND Type=@t",
                SqlHelper.P("@e", examId), SqlHelper.P("@t", type));
        }

        /// <summary>
        /// 考生已获准的选修课中设有考试的课程及其考试，列同 ApplyCourseBFL.GetCourseAndExam（首页把两者的行合在一张表里）：
        /// CourseID、ExamID、Name、AuditTime、ExamTime、ExamMark、ispass、ExamDate、IsCanRetry
        /// </summary>
        public DataSet GetCourseByUserID(string userId)
        {
            // One row per approved, undeleted elective that has an exam setting. Mark columns are
            // null when the user has no type 1 mark, and several marks give several rows for the
            // course.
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
            // The inner join to AloneExamUsers keeps only exams the user is enrolled in. The type
            // 4 mark join may leave the mark columns null.
            return SqlHelper.Query("AloneExamSet", "SELECT a.ExamID, a.ExamName, a.StartTime, a.EndTime, m.ExamMark, m.IsPass AS ispass, a.ExamTime, a.state"
                + " FROM AloneExamSet a INNER JOIN AloneExamUsers u ON u.ExamID=a.ExamID AND u.UserID=@u"
                + " LEFT JOIN UserExamMark m ON m.ExamID=a.ExamID AND m.Type=4 AND m.UserID=u.UserID ORDER BY a.ExamID DESC",
                SqlHelper.P("@u", userId));
        }

        /// <summary>
        /// 岗位（position）执照所要求能力的能力考试（岗位 → LicensePost → 执照 → LicenseAbility → 能力 → AbilityCourse → 课程的能力考试）
        /// 及考生的成绩，新设的能力在前：CourseID、ExamID、AbleID、AbleName、ExamName、ExamMark、IsPass（未考为 NULL）
        /// </summary>
        public DataSet GetAllAbilityByUserID(string userId, string position)
        {
            // Each licence row for the post fans out over abilities, courses and exams. DISTINCT
            // removes the copies that arise when several licences of the post require the same
            // ability; separate mark rows still stay separate.
            return SqlHelper.Query("AbilitiesExamSet", "SELECT DISTINCT s.CourseID, s.ExamID, a.ID AS AbleID, a.Name AS AbleName, s.ExamName, m.ExamMark, m.IsPass"
                + " FROM LicensePost p INNER JOIN License l ON l.ID=p.LicenseID INNER JOIN LicenseAbility la ON la.LicenseID=l.ID"
                + " INNER JOIN Ability a ON a.ID=la.AbilityID INNER JOIN AbilityCourse ac ON ac.AbilityID=a.ID"
                + " INNER JOIN AbilitiesExamSet s ON s.CourseID=ac.CourseID"
                + " LEFT JOIN UserExamMark m ON m.ExamID=s.ExamID AND m.Type=3 AND m.UserID=@u"
                + " WHERE p.PostID=@p AND l.Deleted=0 AND a.Deleted=0 ORDER BY a.ID DESC, s.ExamID",
                SqlHelper.P("@u", userId), SqlHelper.P("@p", position));
        }

        /// <summary>
        /// 岗位（position）执照所要求能力的课程（供练习），新课程在前：CourseID、Name、Descrip
        /// </summary>
        public DataSet GetCourseInfoInLicense(string userId, string position)
        {
            // DISTINCT lists a course once even when several licences or abilities lead to it.
            return SqlHelper.Query("Course", "SELECT DISTINCT c.CourseID, c.Name, c.Descrip"
                + " FROM LicensePost p INNER JOIN License l ON l.ID=p.LicenseID INNER JOIN LicenseAbility la ON la.LicenseID=l.ID"
                + " INNER JOIN Ability a ON a.ID=la.AbilityID INNER JOIN AbilityCourse ac ON ac.AbilityID=a.ID INNER JOIN Course c ON c.CourseID=ac.CourseID"
                + " WHERE p.PostID=@p AND l.Deleted=0 AND a.Deleted=0 AND c.Deleted=0 ORDER BY c.CourseID DESC",
                SqlHelper.P("@p", position));
        }

        /// <summary>
        /// 考生已获准的选修课中设有考试的课程及其成绩（courseId 为 0 则不限课程，courseName 为课程名中的字）：
        /// Name、ExamMark、ispass（未考为空）、CourseID、ExamID、ExamTime
        /// </summary>
        public DataSet GetCourseAndCourseID(string userId, int courseId, string courseName)
        {
            // @c = 0 switches off the course filter. The name is wrapped in %, so it matches
            // anywhere and an empty name matches every course; % or _ typed by the user act as
            // wildcards.
            return SqlHelper.Query("Course", "SELECT c.Name, m.ExamMark, m.IsPass AS ispass, c.CourseID, s.ExamID, m.ExamTime"
                + " FROM ApplyCourse a INNER JOIN Course c ON c.CourseID=a.ApplyCourseID"
                + " INNER JOIN ExemOptionsSetting s ON s.CourseID=c.CourseID"
                + " LEFT JOIN UserExamMark m ON m.ExamID=s.ExamID AND m.Type=1 AND m.UserID=a.ApplierID"
                + " WHERE a.ApplierID=@u AND a.AuditID=1 AND a.Deleted=0 AND c.Deleted=0 AND (@c=0 OR c.CourseID=@c) AND c.Name LIKE @n ORDER BY c.CourseID",
                SqlHelper.P("@u", userId), SqlHelper.P("@c", courseId), SqlHelper.P("@n", "%" + courseName + "%"));
        }

        /// <summary>
        /// 考生参加的单独考试及其成绩（examName 为考试名中的字，examId 为 "0" 则不限考试）：
        /// ExamName、ExamMark、ispass（未考为空）、ExamID、StartTime、EndTime
        /// </summary>
        public DataSet SelectUserAloneExamMark(string userId, string examName, string examId)
        {
            // @e is compared with the text '0', so only exactly "0" switches off the exam filter.
            return SqlHelper.Query("AloneExamSet", "SELECT a.ExamName, m.ExamMark, m.IsPass AS ispass, a.ExamID, a.StartTime, a.EndTime"
                + " FROM AloneExamSet a INNER JOIN AloneExamUsers u ON u.ExamID=a.ExamID AND u.UserID=@u"
                + " LEFT JOIN UserExamMark m ON m.ExamID=a.ExamID AND m.Type=4 AND m.UserID=u.UserID"
                + " WHERE a.ExamName LIKE @n AND (@e='0' OR a.ExamID=@e) ORDER BY a.ExamID DESC",
                SqlHelper.P("@u", userId), SqlHelper.P("@n", "%" + examName + "%"), SqlHelper.P("@e", examId));
        }

        /// <summary>
        /// 成绩行所属考试（Type：1 课程、2 计划、3 能力、4 单独）的及格分，用于 UserExamMark 的 UPDATE
        /// </summary>
        private const string PassMarkSql = "(CASE Type WHEN 1 THEN (SELECT s.PassMark FROM ExemOptionsSetting s WHERE s.ExamID=UserExamMark.ExamID)"
            + " WHEN 2 THEN (SELECT s.PassMark FROM PlanExamSet s WHERE s.ExamID=UserExamMark.ExamID)"
            + " WHEN 3 THEN (SELECT s.PassMark FROM AbilitiesExamSet s WHERE s.ExamID=UserExamMark.ExamID)"
            + " ELSE (SELECT s.PassMark FROM AloneExamSet s WHERE s.ExamID=UserExamMark.ExamID) END)";

        /// <summary>
        /// 阅卷：问答题得分合计加到成绩上，按考试及格分重算是否通过（1 通过，2 未通过），并记为已阅（state=1）
        /// </summary>
        public void UpdateMark(int id, int sum)
        {
            // MySQL applies single-table SET assignments left to right, so IsPass comes first and
            // sees the old ExamMark plus @s; with the order swapped the sum would count twice. For
            // example, mark 50 plus 15, with a pass mark of 60, gives 65 and IsPass 1. PassMarkSql
            // takes the pass mark from the table matching the row's Type; types other than 1–3
            // read AloneExamSet.
            SqlHelper.Execute("UPDATE UserExamMark SET IsPass=IF(ExamMark+@s>=" + PassMarkSql + ", 1, 2), ExamMark=ExamMark+@s, state=1, LastWriteTime=NOW() WHERE ID=@id",
                SqlHelper.P("@s", sum), SqlHelper.P("@id", id));
        }

        /// <summary>
        /// 记下一道问答题的得分（UserAnswer.Mark），id 为答案行的 ID
        /// </summary>
        public void InsertIntoMark(int mark, int id, int type)
        {
            // The row must also carry the given Type; otherwise nothing changes.
            SqlHelper.Execute("UPDATE UserAnswer SET Mark=@m WHERE ID=@id AND Type=@t",
                SqlHelper.P("@m", mark), SqlHelper.P("@id", id), SqlHelper.P("@t", type));
        }

        /// <summary>
        /// 改写成绩，并按考试及格分重算是否通过
        /// </summary>
        public void UpdateMarkUnusual(int id, int mark)
        {
            // IsPass uses @m itself, so assignment order does not matter here, and state is left
            // unchanged.
            SqlHelper.Execute("UPDATE UserExamMark SET IsPass=IF(@m>=" + PassMarkSql + ", 1, 2), ExamMark=@m, LastWriteTime=NOW() WHERE ID=@id",
                SqlHelper.P("@m", mark), SqlHelper.P("@id", id));
        }

        /// <summary>
        /// 成绩行，strWhere 以 " and ..." 接在条件后
        /// </summary>
        public IList<UserExamMark> GetAchievementList(string strWhere)
        {
            // strWhere must begin with " and " because it follows WHERE 1=1; an empty string
            // returns every mark row.
            return SqlHelper.List<UserExamMark>("SELECT * FROM UserExamMark WHERE 1=1" + strWhere);
        }

        /// <summary>
        /// 考试各题型每题分数，同 SelectSetMark
        /// </summary>
        public DataSet SelectExamMarkSet(int examId, int type)
        {
            return SelectSetMark(examId, type);
        }

        /// <summary>
        /// 考试设置的总题数（第 0 列）
        /// </summary>
        private static DataSet QuestionCount(string table, int examId)
        {
            // Adds the five per-type counts; a null in any of them makes num null. The table name
            // is spliced into the SQL, and the four callers below pass fixed names.
            return SqlHelper.Query(table, "SELECT RadioButtons+CheckBoxs+Opinions+Answer+Cloze AS num FROM " + table + " WHERE ExamID=@e", SqlHelper.P("@e", examId));
        }

        /// <summary>
        /// 课程考试的总题数
        /// </summary>
        public DataSet GetExamSetElective(int examId)
        {
            return QuestionCount("ExemOptionsSetting", examId);
        }

        /// <summary>
        /// 能力考试的总题数
        /// </summary>
        public DataSet GetExamSetAbility(int examId)
        {
            return QuestionCount("AbilitiesExamSet", examId);
        }

        /// <summary>
        /// 计划考试的总题数
        /// </summary>
        public DataSet GetExamSetPlan(int examId)
        {
            return QuestionCount("PlanExamSet", examId);
        }

        /// <summary>
        /// 单独考试的总题数
        /// </summary>
        public DataSet GetExamSetAlone(int examId)
        {
            return QuestionCount("AloneExamSet", examId);
        }

        /// <summary>
        /// 考生在某考试中的成绩行（最新在前）：ID、ExamMark、ExamName、ExamTime、Userid、examid；setJoin 为考试设置表的连接，examName 为考试名称
        /// </summary>
        private static DataSet UserExamMarkOf(string examName, string setJoin, string userId, int examId, int type)
        {
            // examName is a select expression and setJoin is the text after INNER JOIN, both
            // spliced into the SQL from the fixed strings the four callers pass. Newest mark
            // first.
            return SqlHelper.Query("UserExamMark", "SELECT m.ID, m.ExamMark, " + examName + " AS ExamName, m.ExamTime, m.UserID AS Userid, m.ExamID AS examid, m.IsPass"
                + " FROM UserExamMark m INNER JOIN " + setJoin + " WHERE m.UserID=@u AND m.ExamID=@e AND m.Type=@t ORDER BY m.ID DESC",
                SqlHelper.P("@u", userId), SqlHelper.P("@e", examId), SqlHelper.P("@t", type));
        }

        /// <summary>
        /// 考生的课程考试成绩（考试名称为课程名）
        /// </summary>
        public DataSet SelectUserElectiveExamMark(string userId, int examId, int type)
        {
            // The course is left-joined, so a setting whose course row is gone still yields a mark
            // row, with a null ExamName.
            return UserExamMarkOf("c.Name", "ExemOptionsSetting s ON s.ExamID=m.ExamID LEFT JOIN Course c ON c.CourseID=s.CourseID", userId, examId, type);
        }

        /// <summary>
        /// 考生的计划考试成绩
        /// </summary>
        public DataSet SelectUserPlanExamMark(string userId, int examId, int type)
        {
            return UserExamMarkOf("s.ExamName", "PlanExamSet s ON s.ExamID=m.ExamID", userId, examId, type);
        }

        /// <summary>
        /// 考生的能力考试成绩
        /// </summary>
        public DataSet SelectUserAbleExamMark(string userId, int examId, int type)
        {
            return UserExamMarkOf("s.ExamName", "AbilitiesExamSet s ON s.ExamID=m.ExamID", userId, examId, type);
        }

        /// <summary>
        /// 考生的单独考试成绩
        /// </summary>
        public DataSet SelectUserAloneExamMark(string userId, int examId, int type)
        {
            return UserExamMarkOf("s.ExamName", "AloneExamSet s ON s.ExamID=m.ExamID", userId, examId, type);
        }

        /// <summary>
        /// 考生在课程考试中的成绩（exammark）与课程名（name），最新在前
        /// </summary>
        public DataSet FindUserMark(string userId, int courseId)
        {
            // Type is fixed at 1, and the course is reached through the setting's CourseID. A
            // course with several settings returns marks from each.
            return SqlHelper.Query("UserExamMark", "SELECT m.ExamMark AS exammark, c.Name AS name FROM UserExamMark m"
                + " INNER JOIN ExemOptionsSetting s ON s.ExamID=m.ExamID INNER JOIN Course c ON c.CourseID=s.CourseID"
                + " WHERE m.UserID=@u AND m.Type=1 AND s.CourseID=@c ORDER BY m.ID DESC",
                SqlHelper.P("@u", userId), SqlHelper.P("@c", courseId));
        }

        /// <summary>
        /// 能力的考试（能力考试按课程设置，能力经 AbilityCourse 含课程）：ExamID、ExamName
        /// </summary>
        public DataSet GetExamIDAndExamNameByAID(int abilityId)
        {
            return SqlHelper.Query("AbilitiesExamSet", "SELECT s.ExamID, s.ExamName FROM AbilitiesExamSet s INNER JOIN AbilityCourse c ON c.CourseID=s.CourseID"
                + " WHERE c.AbilityID=@a ORDER BY s.ExamID", SqlHelper.P("@a", abilityId));
        }

        /// <summary>
        /// 考试（examType 为类别：1 课程、2 计划、3 能力、4 单独）已交卷成绩的分布：10 行，第 i 行 num 为得分在 [10i, 10i+10) 的人数
        /// （100 分计入最后一段），Score 为分数段
        /// </summary>
        public DataSet SelectAbleMarkMap(int examId, string examType)
        {
            // Ten buckets 0..9 are left-joined to marks by LEAST(FLOOR(mark/10), 9), so empty
            // buckets give num 0. Marks of 100 and above fall into bucket 9; for example, 95 and
            // 100 both count under 90-100. Negative marks are left out.
            return SqlHelper.Query("UserExamMark", "SELECT COUNT(m.ID) AS num, CONCAT(b.n*10, '-', b.n*10+10, '分') AS Score FROM (SELECT 0 AS n UNION ALL SELECT 1"
                + " UNION ALL SELECT 2 UNION ALL SELECT 3 UNION ALL SELECT 4 UNION ALL SELECT 5 UNION ALL SELECT 6 UNION ALL SELECT 7 UNION ALL SELECT 8 UNION ALL SELECT 9) b"
                + " LEFT JOIN UserExamMark m ON m.ExamID=@e AND m.Type=@t AND m.ExamMark>=0 AND LEAST(FLOOR(m.ExamMark/10), 9)=b.n GROUP BY b.n ORDER BY b.n",
                SqlHelper.P("@e", examId), SqlHelper.P("@t", examType));
        }

        /// <summary>
        /// 通过能力考试的人数
        /// </summary>
        public int AdminSelectAbleExamPassNum(int examId)
        {
            // COUNT(DISTINCT UserID) counts a user once even after several passing sittings.
            return SqlHelper.Count("SELECT COUNT(DISTINCT UserID) FROM UserExamMark WHERE ExamID=@e AND Type=3 AND IsPass=1", SqlHelper.P("@e", examId));
        }

        /// <summary>
        /// 参加过能力考试（已交卷）的人数：total
        /// </summary>
        public DataSet GetAbilityAndNumByExamID(int examId)
        {
            // ExamMark >= 0 is the submitted test, and each user counts once however many times
            // they sat.
            return SqlHelper.Query("UserExamMark", "SELECT COUNT(DISTINCT UserID) AS total FROM UserExamMark WHERE ExamID=@e AND Type=3 AND ExamMark>=0",
                SqlHelper.P("@e", examId));
        }

        /// <summary>
        /// 能力考试经 能力 → 执照 → 岗位 所到的岗位：AbilityID、LicenseID、PostID（岗位的组织 ID）
        /// </summary>
        public DataSet GetAIDAndLIDAndPIDByExamID(int examId)
        {
            // One row per ability–licence–post path, so an exam that reaches several posts returns
            // several rows.
            return SqlHelper.Query("LicensePost", "SELECT c.AbilityID, la.LicenseID, p.PostID FROM AbilitiesExamSet s INNER JOIN AbilityCourse c ON c.CourseID=s.CourseID"
                + " INNER JOIN LicenseAbility la ON la.AbilityID=c.AbilityID INNER JOIN LicensePost p ON p.LicenseID=la.LicenseID WHERE s.ExamID=@e",
                SqlHelper.P("@e", examId));
        }

        /// <summary>
        /// 学员所在计划（PlanBFL.GetPlanOfUser）的作业活动：HomeWorkID（活动所配置的作业，0 为未配置）、HomeWorkName、
        /// ExamMark（已交的成绩）、PlanName、Configured（同 HomeWorkID，"0" 为未配置）、State（作业启用为 1，停用为 0）
        /// </summary>
        public DataSet GetHomeWorkInfoOfUser(string userId, string position)
        {
            // PlanIDs are joined with commas for FIND_IN_SET; plans 4 and 9 give "4,9,", which is
            // trimmed to "4,9". With no plans the list is empty and no activity matches.
            string plans = "";
            foreach (DataRow row in PlanBFL.Instance.GetPlanOfUser(userId, position).Tables[0].Rows)
            {
                plans += row["PlanID"] + ",";
            }
            // Type 3 activities are treated as homework. HomeWorkName falls back to the activity
            // name when no HomeWorkSet row exists, and in that case State is null. ExamMark is the
            // best submitted mark, or null if none.
            return SqlHelper.Query("Activity", "SELECT a.ActivityID AS HomeWorkID, COALESCE(h.HomeWorkName, a.Name) AS HomeWorkName,"
                + " (SELECT MAX(m.ExamMark) FROM UserHomeWorkMark m WHERE m.UserID=@u AND m.HomeWorkID=a.ActivityID AND m.ExamMark>=0) AS ExamMark,"
                + " p.PlanName, a.ActivityID AS Configured, h.State FROM Activity a INNER JOIN Plan p ON p.PlanID=a.PlanID"
                + " LEFT JOIN HomeWorkSet h ON h.HomeWorkID=a.ActivityID WHERE a.Type=3 AND a.Deleted=0 AND FIND_IN_SET(a.PlanID, @plans) ORDER BY a.PlanID, a.ID",
                SqlHelper.P("@u", userId), SqlHelper.P("@plans", plans.TrimEnd(',')));
        }

        /// <summary>
        /// 考试时间的条件（m 为 UserExamMark）：start、end 为日期文字，空则不限；end 当天全天在内
        /// </summary>
        private static string ExamTimeWhere(string start, string end, System.Collections.Generic.List<MySqlConnector.MySqlParameter> ps)
        {
            string where = "";
            if (start.Trim() != "")
            {
                where += " AND m.ExamTime>=@start";
                // Each date that is given adds its parameter to ps, so the caller must run the
                // query with that same list. Text that does not parse as a date throws.
                ps.Add(SqlHelper.P("@start", System.DateTime.Parse(start.Trim())));
            }
            if (end.Trim() != "")
            {
                where += " AND m.ExamTime<@end";
                // The end is moved to midnight of the following day and compared with <, so every
                // time on the end day is included.
                ps.Add(SqlHelper.P("@end", System.DateTime.Parse(end.Trim()).Date.AddDays(1)));
            }
            return where;
        }

        /// <summary>
        /// 全部考生的单独考试成绩（管理员）：userId 为空则不限考生，examName 为考试名中的字，examId 为 "0" 则不限考试，
        /// timeStart、timeEnd 为考试日期范围（空则不限）。Tables[1]：UserID、ExamName、ExamMark、ispass（未考为空）、ExamTime、ExamID
        /// </summary>
        public DataSet AdminSelectAloneExamMark(string userId, string examName, string examId, string timeStart, string timeEnd, int pageSize, int pageIndex,
            out int recordCount, out int pageCount)
        {
            // ps starts with the fixed filters, and ExamTimeWhere appends the date parameters
            // before ToArray.
            System.Collections.Generic.List<MySqlConnector.MySqlParameter> ps = new System.Collections.Generic.List<MySqlConnector.MySqlParameter>
            {
                SqlHelper.P("@u", userId), SqlHelper.P("@n", "%" + examName + "%"), SqlHelper.P("@e", examId)
            };
            // Starts from AloneExamUsers, so enrolled users with no mark appear with null mark
            // columns. A date filter on m.ExamTime removes them, because null fails the
            // comparison.
            string from = " FROM AloneExamUsers u INNER JOIN AloneExamSet a ON a.ExamID=u.ExamID"
                + " LEFT JOIN UserExamMark m ON m.ExamID=u.ExamID AND m.Type=4 AND m.UserID=u.UserID"
                + " WHERE (@u='' OR u.UserID=@u) AND a.ExamName LIKE @n AND (@e='0' OR a.ExamID=@e)" + ExamTimeWhere(timeStart, timeEnd, ps);
            // In MySQL, nulls sort lowest, so with ExamTime DESC the unsat rows come after the
            // dated ones.
            return SqlHelper.Page("UserExamMark", "SELECT u.UserID, a.ExamName, m.ExamMark, m.IsPass AS ispass, m.ExamTime, u.ExamID", from,
                " ORDER BY m.ExamTime DESC, u.ExamID DESC, u.UserID", pageSize, pageIndex, out recordCount, out pageCount, ps.ToArray());
        }

        /// <summary>
        /// 全部考生的课程考试成绩（管理员）：考生为选修获准者与参加过考试者；courseId 为 "0" 则不限课程，pass 为 "0" 不限、"1" 已通过、"2" 未通过，
        /// courseName 为课程名中的字，timeStart、timeEnd 为考试日期范围（空则不限）。Tables[1]：UserID、Name、ExamMark、ispass（未考为空）、ExamTime、ExamID
        /// </summary>
        public DataSet AdminGetCourseAndCourseID(string courseId, string pass, string courseName, string timeStart, string timeEnd, int pageSize, int pageIndex,
            out int recordCount, out int pageCount)
        {
            System.Collections.Generic.List<MySqlConnector.MySqlParameter> ps = new System.Collections.Generic.List<MySqlConnector.MySqlParameter>
            {
                SqlHelper.P("@c", courseId), SqlHelper.P("@p", pass), SqlHelper.P("@n", "%" + courseName + "%")
            };
            // The UNION, which removes duplicates, of approved applicants and anyone with a type 1
            // mark forms the user list, so someone who sat the exam without an approved
            // application still appears. @p = '0' switches off the pass filter; '1' or '2' drops
            // users without a mark.
            string from = " FROM (SELECT ApplierID AS UserID, ApplyCourseID AS CourseID FROM ApplyCourse WHERE AuditID=1 AND Deleted=0"
                + " UNION SELECT m.UserID, s.CourseID FROM UserExamMark m INNER JOIN ExemOptionsSetting s ON s.ExamID=m.ExamID WHERE m.Type=1) u"
                + " INNER JOIN Course c ON c.CourseID=u.CourseID INNER JOIN ExemOptionsSetting s ON s.CourseID=c.CourseID"
                + " LEFT JOIN UserExamMark m ON m.ExamID=s.ExamID AND m.Type=1 AND m.UserID=u.UserID"
                + " WHERE c.Deleted=0 AND (@c='0' OR c.CourseID=@c) AND (@p='0' OR m.IsPass=@p) AND c.Name LIKE @n" + ExamTimeWhere(timeStart, timeEnd, ps);
            return SqlHelper.Page("UserExamMark", "SELECT u.UserID, c.Name, m.ExamMark, m.IsPass AS ispass, m.ExamTime, s.ExamID", from,
                " ORDER BY m.ExamTime DESC, c.CourseID DESC, u.UserID", pageSize, pageIndex, out recordCount, out pageCount, ps.ToArray());
        }

        /// <summary>
        /// 计划的考试活动与计划的学员（PlanBFL.GetUserListByPlanID），每名学员每场考试一行：planname、examname、userid、examid
        /// （成绩由调用方另查）
        /// </summary>
        public DataTable GetExamInfoByPlanID(string planId)
        {
            // Type 2 activities are exams, linked to PlanExamSet through ActivityID = ExamID.
            DataTable exams = SqlHelper.Query("Activity", "SELECT p.PlanName, e.ExamName, e.ExamID FROM Activity a INNER JOIN Plan p ON p.PlanID=a.PlanID"
                + " INNER JOIN PlanExamSet e ON e.ExamID=a.ActivityID WHERE a.PlanID=@p AND a.Type=2 AND a.Deleted=0 ORDER BY a.ID",
                SqlHelper.P("@p", planId)).Tables[0];
            DataTable dt = new DataTable("Plan");
            dt.Columns.Add("planname");
            dt.Columns.Add("examname");
            dt.Columns.Add("userid");
            dt.Columns.Add("examid");
            // Every user gets one row per exam; for example, 3 users and 2 exams give 6 rows,
            // grouped by user in activity order. No users or no exams give an empty table that
            // still has the four columns.
            foreach (string userId in PlanBFL.Instance.GetUserListByPlanID(planId))
            {
                foreach (DataRow exam in exams.Rows)
                {
                    dt.Rows.Add(exam["PlanName"], exam["ExamName"], userId, exam["ExamID"]);
                }
            }
            return dt;
        }

        /// <summary>
        /// 考生在某考试（type 为类别：2 计划、3 能力）中的成绩：ExamTime、ExamMark、IsPass，未考则无行
        /// </summary>
        public DataSet SelectExamMarkAble(string userId, int examId, int type)
        {
            // Newest first, so the first row, when present, is the latest sitting.
            return SqlHelper.Query("UserExamMark", "SELECT ExamTime, ExamMark, IsPass FROM UserExamMark WHERE UserID=@u AND ExamID=@e AND Type=@t ORDER BY ID DESC",
                SqlHelper.P("@u", userId), SqlHelper.P("@e", examId), SqlHelper.P("@t", type));
        }

        /// <summary>
        /// 执照：ID、Name 等；strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetLicenseDS(string strWhere)
        {
            return LicenseBFL.Instance.GetLicenseDS(strWhere);
        }

        /// <summary>
        /// 执照的能力考试（执照 → LicenseAbility → 能力 → AbilityCourse → 课程的能力考试）及参加过的考生，每名考生每场考试一行：
        /// AbleName、UserID、ExamName、CourseName、ExamID（成绩由调用方另查）
        /// </summary>
        public DataTable GetUserIDbyLicenseID(int licenseId)
        {
            // The inner join on marks keeps only users with a type 3 mark. DISTINCT folds repeated
            // sittings of one exam into a single row, since no mark column is selected.
            return SqlHelper.Query("UserExamMark", "SELECT DISTINCT a.Name AS AbleName, m.UserID, s.ExamName, c.Name AS CourseName, s.ExamID"
                + " FROM LicenseAbility la INNER JOIN Ability a ON a.ID=la.AbilityID INNER JOIN AbilityCourse ac ON ac.AbilityID=a.ID"
                + " INNER JOIN AbilitiesExamSet s ON s.CourseID=ac.CourseID INNER JOIN Course c ON c.CourseID=s.CourseID"
                + " INNER JOIN UserExamMark m ON m.ExamID=s.ExamID AND m.Type=3"
                + " WHERE la.LicenseID=@l AND a.Deleted=0 ORDER BY m.UserID, s.ExamID", SqlHelper.P("@l", licenseId)).Tables[0];
        }

        /// <summary>
        /// 执照所要求能力的能力考试及考生的成绩：AbleName、CourseName、ExamName、ExamMark、ispass（未考为空）、ExamTime、ExamID
        /// </summary>
        public DataSet GetCourseInLicense(string userId, int licenseId, string position)
        {
            // The left-joined mark leaves the mark columns null for exams not taken. Different
            // sittings stay as separate rows because their marks and times differ.
            return SqlHelper.Query("AbilitiesExamSet", "SELECT DISTINCT a.Name AS AbleName, c.Name AS CourseName, s.ExamName, m.ExamMark, m.IsPass AS ispass, m.ExamTime, s.ExamID"
                + " FROM LicenseAbility la INNER JOIN Ability a ON a.ID=la.AbilityID INNER JOIN AbilityCourse ac ON ac.AbilityID=a.ID"
                + " INNER JOIN AbilitiesExamSet s ON s.CourseID=ac.CourseID INNER JOIN Course c ON c.CourseID=s.CourseID"
                + " LEFT JOIN UserExamMark m ON m.ExamID=s.ExamID AND m.Type=3 AND m.UserID=@u"
                + " WHERE la.LicenseID=@l AND a.Deleted=0 ORDER BY a.ID, s.ExamID", SqlHelper.P("@u", userId), SqlHelper.P("@l", licenseId));
        }

        /// <summary>
        /// 计划的考试活动及考生的成绩：PlanName、ExamName、ExamMark、ispass（未考为空）、ExamTime、ExamID
        /// </summary>
        public DataSet GetAchievementOfUser(string userId, string position, int planId)
        {
            // Only undeleted type 2 activities of the plan are listed. Each yields a row per type
            // 2 mark of the user, or a single row with null mark columns.
            return SqlHelper.Query("Activity", "SELECT p.PlanName, e.ExamName, m.ExamMark, m.IsPass AS ispass, m.ExamTime, e.ExamID"
                + " FROM Activity a INNER JOIN Plan p ON p.PlanID=a.PlanID INNER JOIN PlanExamSet e ON e.ExamID=a.ActivityID"
                + " LEFT JOIN UserExamMark m ON m.ExamID=e.ExamID AND m.Type=2 AND m.UserID=@u"
                + " WHERE a.PlanID=@p AND a.Type=2 AND a.Deleted=0 ORDER BY a.ID", SqlHelper.P("@u", userId), SqlHelper.P("@p", planId));
        }
    }
}
