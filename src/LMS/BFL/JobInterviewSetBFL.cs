/*
 * Data access for recruitment exams, with one SQL statement per method through SqlHelper. A
 * JobInterviewSet row holds the exam's name, post, time, state and its total question count per
 * type. JobInterviewSetJoinTable rows split those counts across courses, and JobInterviewQuestion
 * lists the chosen questions by ThemaID. For each candidate, JobInterviewMark holds the score row
 * and JobInterviewAnswers holds one row per answered question. Values are bound as parameters,
 * except the strWhere arguments, which are spliced into the SQL as text.
 * SelectAloneExamSetNum(jobId) gives an exam's own totals and SelectAloneExamSetNumber gives what
 * the courses add up to, so the two can be compared.
 */
using System;
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 招聘考试：基本设置（JobInterviewSet）、各科题量（JobInterviewSetJoinTable）、选定试题（JobInterviewQuestion）
    /// </summary>
    public class JobInterviewSetBFL
    {
        /// <summary>
        /// Shared instance; the class has no instance fields, so every caller uses the same
        /// stateless object.
        /// </summary>
        public static readonly JobInterviewSetBFL Instance = new JobInterviewSetBFL();

        /// <summary>
        /// The sixteen count columns, in insert order, reused by the join-table insert and update;
        /// entries must stay separated by exactly ", " because both Replace and Split depend on it,
        /// and each name must match a property of JobInterviewSetJoinTable since JoinParams names
        /// parameters after properties.
        /// </summary>
        private const string Counts = "RadioButtons, RadioEasy, RadioCommonly, RadioHard, CheckBoxs, CheckEasy, CheckCommonly, CheckHard, "
            + "Opinions, OpinionsEasy, OpinionsCommonly, OpinionsHard, Answer, AnswerEasy, AnswerCommonly, AnswerHard";

        /// <summary>
        /// 招聘考试设置，strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetJobInterviewSetDS(string strWhere)
        {
            string sql = "SELECT * FROM JobInterviewSet";
            // A null strWhere throws here; empty or whitespace-only means no filter.
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("JobInterviewSet", sql);
        }

        /// <summary>
        /// 分页列表（Tables[1]），post 为空则全部岗位
        /// </summary>
        public DataSet GetExemDS(string post, int pageSize, int pageIndex, out int recordCount, out int pageCount)
        {
            // The @post='' test lets an empty post match every row; the highest JobID comes first.
            return SqlHelper.Page("JobInterviewSet", "SELECT *", " FROM JobInterviewSet WHERE (@post='' OR Post=@post)", " ORDER BY JobID DESC",
                pageSize, pageIndex, out recordCount, out pageCount, SqlHelper.P("@post", post));
        }

        public int AddJobInterviewSet(JobInterviewSet model)
        {
            // JobID is not inserted; SetParams still supplies @JobID, which this statement does
            // not reference.
            return SqlHelper.Insert("INSERT INTO JobInterviewSet (JobName, Post, ExamTime, State, RadioButtons, CheckBoxs, Opinions, Answer)"
                + " VALUES (@JobName, @Post, @ExamTime, @State, @RadioButtons, @CheckBoxs, @Opinions, @Answer)", SetParams(model));
        }

        public void UpdateJobInterviewSet(JobInterviewSet model)
        {
            // All eight editable columns are overwritten, so the model must carry every value, not
            // only the changed ones.
            SqlHelper.Execute("UPDATE JobInterviewSet SET JobName=@JobName, Post=@Post, ExamTime=@ExamTime, State=@State, RadioButtons=@RadioButtons,"
                + " CheckBoxs=@CheckBoxs, Opinions=@Opinions, Answer=@Answer WHERE JobID=@JobID", SetParams(model));
        }

        /// <summary>
        /// Shared by insert and update so both bind the same nine parameter names.
        /// </summary>
        private static MySqlConnector.MySqlParameter[] SetParams(JobInterviewSet m)
        {
            return new MySqlConnector.MySqlParameter[] { SqlHelper.P("@JobID", m.JobID), SqlHelper.P("@JobName", m.JobName), SqlHelper.P("@Post", m.Post),
                SqlHelper.P("@ExamTime", m.ExamTime), SqlHelper.P("@State", m.State), SqlHelper.P("@RadioButtons", m.RadioButtons),
                SqlHelper.P("@CheckBoxs", m.CheckBoxs), SqlHelper.P("@Opinions", m.Opinions), SqlHelper.P("@Answer", m.Answer) };
        }

        public JobInterviewSet GetJobInterviewSet(int jobId)
        {
            return SqlHelper.Model<JobInterviewSet>("SELECT * FROM JobInterviewSet WHERE JobID=@id", SqlHelper.P("@id", jobId));
        }

        /// <summary>
        /// 同名考试数
        /// </summary>
        public int SelectJobExam(string jobName)
        {
            return SqlHelper.Count("SELECT COUNT(*) FROM JobInterviewSet WHERE JobName=@n", SqlHelper.P("@n", jobName));
        }

        /// <summary>
        /// 同名岗位数
        /// </summary>
        public int SelectJobPost(string post)
        {
            return SqlHelper.Count("SELECT COUNT(*) FROM JobInterviewSet WHERE Post=@p", SqlHelper.P("@p", post));
        }

        /// <summary>
        /// 发布（1）或停用（0）
        /// </summary>
        public void StopJobExam(int jobId, int state)
        {
            SqlHelper.Execute("UPDATE JobInterviewSet SET State=@s WHERE JobID=@id", SqlHelper.P("@s", state), SqlHelper.P("@id", jobId));
        }

        /// <summary>
        /// 考试设置的各题型题数
        /// </summary>
        public DataSet SelectAloneExamSetNum(int jobId)
        {
            // The exam's own totals per type, for comparison with the per-course sums from
            // SelectAloneExamSetNumber.
            return SqlHelper.Query("JobInterviewSet", "SELECT RadioButtons, CheckBoxs, Opinions, Answer FROM JobInterviewSet WHERE JobID=@id", SqlHelper.P("@id", jobId));
        }

        /// <summary>
        /// 已分到各科的题数：四行（单选、多选、判断、问答），num 为该题型之和；各行另带四个题型之和
        /// </summary>
        public DataSet SelectAloneExamSetNumber(int jobId)
        {
            // This fragment is repeated in each of four UNION ALL branches, so every row carries
            // all four column sums and its num differs by row: radio, checkbox, opinion, answer.
            // Example: two courses with RadioButtons 3 and 2 give a first row with num 5, and
            // radiobuttons is 5 on every row. With no join rows for the job, every SUM is NULL.
            string sums = ", SUM(RadioButtons) AS radiobuttons, SUM(CheckBoxs) AS checkboxs, SUM(Opinions) AS opinions, SUM(Answer) AS Answer"
                + " FROM JobInterviewSetJoinTable WHERE JobID=@id";
            // @id appears in all four branches and is bound once by name.
            return SqlHelper.Query("JobInterviewSetJoinTable", "SELECT SUM(RadioButtons) AS num" + sums + " UNION ALL SELECT SUM(CheckBoxs)" + sums
                + " UNION ALL SELECT SUM(Opinions)" + sums + " UNION ALL SELECT SUM(Answer)" + sums, SqlHelper.P("@id", jobId));
        }

        /// <summary>
        /// 该科在本考试中的设置数
        /// </summary>
        public int SelectAloneExamSetNum(int courseId, int jobId)
        {
            // Zero means the course is not yet configured for this exam.
            return SqlHelper.Count("SELECT COUNT(*) FROM JobInterviewSetJoinTable WHERE CourseID=@c AND JobID=@id", SqlHelper.P("@c", courseId), SqlHelper.P("@id", jobId));
        }

        /// <summary>
        /// 各科设置列表：课程名（课程已删则空）与题数
        /// </summary>
        public DataSet SelectAloneExamCourse(int jobId)
        {
            // The Deleted=0 test sits in the ON clause, so a join row whose course is deleted
            // stays in the result with a NULL Name.
            return SqlHelper.Query("JobInterviewSetJoinTable", "SELECT c.Name, j.ID, j.JobID, j.CourseID, j.RadioButtons, j.CheckBoxs, j.Opinions, j.Answer"
                + " FROM JobInterviewSetJoinTable j LEFT JOIN Course c ON c.CourseID=j.CourseID AND c.Deleted=0 WHERE j.JobID=@id ORDER BY j.ID", SqlHelper.P("@id", jobId));
        }

        public JobInterviewSetJoinTable GetJobInterviewSetJoinTable(int courseId, int jobId)
        {
            // Looked up by the course and exam pair, not by the row ID.
            return SqlHelper.Model<JobInterviewSetJoinTable>("SELECT * FROM JobInterviewSetJoinTable WHERE CourseID=@c AND JobID=@id",
                SqlHelper.P("@c", courseId), SqlHelper.P("@id", jobId));
        }

        public void AddJobInterviewSetJoinTable(JobInterviewSetJoinTable model)
        {
            // Replace turns "RadioButtons, RadioEasy, ..." into "RadioButtons, @RadioEasy, ...",
            // and the "@" written just before it covers the first name, giving VALUES (@JobID,
            // @CourseID, @RadioButtons, @RadioEasy, ...).
            SqlHelper.Execute("INSERT INTO JobInterviewSetJoinTable (JobID, CourseID, " + Counts + ") VALUES (@JobID, @CourseID, @"
                + Counts.Replace(", ", ", @") + ")", JoinParams(model));
        }

        /// <summary>
        /// 按考试与课程修改该科题数
        /// </summary>
        public void UpdateJobInterviewSetJoinTable(JobInterviewSetJoinTable model)
        {
            // Builds "RadioButtons=@RadioButtons, RadioEasy=@RadioEasy, ..."; the separator is
            // added only once set is non-empty.
            string set = "";
            foreach (string c in Counts.Split(new string[] { ", " }, StringSplitOptions.None))
            {
                set += (set == "" ? "" : ", ") + c + "=@" + c;
            }
            // Matches on JobID and CourseID, so every join row for that pair is updated and the
            // model's ID is not used.
            SqlHelper.Execute("UPDATE JobInterviewSetJoinTable SET " + set + " WHERE JobID=@JobID AND CourseID=@CourseID", JoinParams(model));
        }

        /// <summary>
        /// Reflection yields one parameter per public property, named "@" plus the property name.
        /// Parameters that the statement does not use are simply extra.
        /// </summary>
        private static MySqlConnector.MySqlParameter[] JoinParams(JobInterviewSetJoinTable m)
        {
            System.Collections.Generic.List<MySqlConnector.MySqlParameter> ps = new System.Collections.Generic.List<MySqlConnector.MySqlParameter>();
            foreach (System.Reflection.PropertyInfo p in typeof(JobInterviewSetJoinTable).GetProperties())
            {
                ps.Add(SqlHelper.P("@" + p.Name, p.GetValue(m, null)));
            }
            return ps.ToArray();
        }

        public void DeleteJobExamJoinTable(int joinId)
        {
            // Deletes by the join row's own ID, unlike the update, which keys on exam and course.
            SqlHelper.Execute("DELETE FROM JobInterviewSetJoinTable WHERE ID=@id", SqlHelper.P("@id", joinId));
        }

        /// <summary>
        /// 某课程题库中启用的单选、多选、判断、问答题
        /// </summary>
        public DataSet SelectQuestion(int courseId)
        {
            // Only enabled, undeleted questions of types up to 4 are listed, ordered by ThemaID.
            return SqlHelper.Query("ExamQuestion", "SELECT c.Name, q.Question, q.Type, q.Difficulty, q.CourseID, q.ThemaID FROM ExamQuestion q"
                + " LEFT JOIN Course c ON c.CourseID=q.CourseID WHERE q.CourseID=@c AND q.State=1 AND q.Deleted=0 AND q.Type<=4 ORDER BY q.ThemaID",
                SqlHelper.P("@c", courseId));
        }

        public void AddJobInterviewQuestion(JobInterviewQuestion model)
        {
            // No duplicate check; the same ThemaID can be added to an exam more than once.
            SqlHelper.Execute("INSERT INTO JobInterviewQuestion (JobID, CourseID, ThemaID) VALUES (@j, @c, @t)",
                SqlHelper.P("@j", model.JobID), SqlHelper.P("@c", model.CourseID), SqlHelper.P("@t", model.ThemaID));
        }

        public void DeleteJobInterviewQuestion(int jobId)
        {
            // Removes every chosen question of the exam at once, across all courses.
            SqlHelper.Execute("DELETE FROM JobInterviewQuestion WHERE JobID=@id", SqlHelper.P("@id", jobId));
        }

        /// <summary>
        /// 选定试题按题型（1..4）的个数，四行，列 num
        /// </summary>
        public DataSet SelectSetQuestionNum(int jobId)
        {
            // The derived table of 1..4 guarantees four rows even when a type has no chosen
            // question. Example: only three radio questions chosen gives (1,3), (2,0), (3,0),
            // (4,0).
            return SqlHelper.Query("JobInterviewQuestion", "SELECT t.Type, (SELECT COUNT(*) FROM JobInterviewQuestion j INNER JOIN ExamQuestion q ON q.ThemaID=j.ThemaID"
                + " WHERE j.JobID=@id AND q.Type=t.Type) AS num FROM (SELECT 1 AS Type UNION ALL SELECT 2 UNION ALL SELECT 3 UNION ALL SELECT 4) t ORDER BY t.Type",
                SqlHelper.P("@id", jobId));
        }

        /// <summary>
        /// 选定试题，strWhere 为条件本身（如 "JobID=5"）；题型与难度为显示文字
        /// </summary>
        public DataSet GetJobInterviewQuestionDS(string strWhere)
        {
            // WHERE is always emitted, so strWhere must not be empty. Any type other than 1 to 3
            // shows as 问答题, and any difficulty other than 1 or 2 shows as 困难. The INNER JOIN drops
            // chosen rows whose ThemaID has no ExamQuestion.
            return SqlHelper.Query("JobInterviewQuestion", "SELECT j.CourseID, j.ThemaID, c.Name, q.Question,"
                + " CASE q.Type WHEN 1 THEN '单选题' WHEN 2 THEN '多选题' WHEN 3 THEN '判断题' ELSE '问答题' END AS Type,"
                + " CASE q.Difficulty WHEN 1 THEN '容易' WHEN 2 THEN '普通' ELSE '困难' END AS Difficulty"
                + " FROM JobInterviewQuestion j INNER JOIN ExamQuestion q ON q.ThemaID=j.ThemaID LEFT JOIN Course c ON c.CourseID=j.CourseID"
                + " WHERE " + strWhere + " ORDER BY j.ID");
        }

        /// <summary>
        /// 面试的选定试题（ThemaID），strWhere 为条件本身（如 "JobID=5"），按出题顺序
        /// </summary>
        public DataSet GetJobQuestionDataSet(string strWhere)
        {
            // ORDER BY ID returns the questions in the order they were added.
            return SqlHelper.Query("JobInterviewQuestion", "SELECT ThemaID, CourseID FROM JobInterviewQuestion WHERE " + strWhere + " ORDER BY ID");
        }

        /// <summary>
        /// 身份证号为 userId 的考生在该面试中的成绩行，未参加则无行
        /// </summary>
        public DataSet FindJobMsg(string userId, int jobId)
        {
            // Zero rows means the candidate has no mark row for this exam.
            return SqlHelper.Query("JobInterviewMark", "SELECT ID, ExamMark, IsPass FROM JobInterviewMark WHERE UserID=@u AND JobID=@j",
                SqlHelper.P("@u", userId), SqlHelper.P("@j", jobId));
        }

        /// <summary>
        /// 开考时新增面试考生行，返回新的 ID
        /// </summary>
        public int AddJobInterviewMark(JobInterviewMark model)
        {
            return SqlHelper.Insert("INSERT INTO JobInterviewMark (JobID, UserID, UserName, Tel, Postion, ExamMark, ExamTime, IsPass, LastWriteTime)"
                + " VALUES (@j, @u, @n, @tel, @pos, @m, @t, @p, @w)", SqlHelper.P("@j", model.JobID), SqlHelper.P("@u", model.UserID),
                SqlHelper.P("@n", model.UserName), SqlHelper.P("@tel", model.Tel), SqlHelper.P("@pos", model.Postion), SqlHelper.P("@m", model.ExamMark),
                SqlHelper.P("@t", model.ExamTime), SqlHelper.P("@p", model.IsPass), SqlHelper.P("@w", model.LastWriteTime));
        }

        /// <summary>
        /// 交卷：写入答对的题数；返回改动的行数
        /// </summary>
        public int Modify(int id, int mark)
        {
            // LastWriteTime takes the database server's time; a return of 0 means no row has that
            // ID.
            return SqlHelper.Execute("UPDATE JobInterviewMark SET ExamMark=@m, LastWriteTime=NOW() WHERE ID=@id", SqlHelper.P("@m", mark), SqlHelper.P("@id", id));
        }

        /// <summary>
        /// 为试卷中的一道题新增考生答案行
        /// </summary>
        public void InsertAnswer(JobInterviewAnswers model)
        {
            // HomeWorkID holds the exam's JobID here; SelectJobExam and ModifyAnswer match it
            // against the job ID.
            SqlHelper.Execute("INSERT INTO JobInterviewAnswers (UserID, HomeWorkID, ThemaID, Answer, LastWriteTime) VALUES (@u, @j, @q, @a, @w)",
                SqlHelper.P("@u", model.UserID), SqlHelper.P("@j", model.HomeWorkID), SqlHelper.P("@q", model.ThemaID), SqlHelper.P("@a", model.Answer),
                SqlHelper.P("@w", model.LastWriteTime));
        }

        /// <summary>
        /// 保存考生对一道题的答案，返回找到的行数
        /// </summary>
        public int ModifyAnswer(JobInterviewAnswers model)
        {
            // Matches on question, exam and user; a result of 0 means no answer row exists yet for
            // that combination.
            return SqlHelper.Execute("UPDATE JobInterviewAnswers SET Answer=@a, LastWriteTime=NOW() WHERE ThemaID=@q AND HomeWorkID=@j AND UserID=@u",
                SqlHelper.P("@a", model.Answer), SqlHelper.P("@q", model.ThemaID), SqlHelper.P("@j", model.HomeWorkID), SqlHelper.P("@u", model.UserID));
        }

        /// <summary>
        /// 考生某天（examTime 为 yyyy-MM-dd）参加的面试成绩：ID、ExamMark、ExamTime、JobName
        /// </summary>
        public DataSet SelectUserHomeWorkMark(string userId, int jobId, string examTime)
        {
            // DATE() drops the time part before comparing with the yyyy-MM-dd string; several
            // attempts on one day all return, newest ID first.
            return SqlHelper.Query("JobInterviewMark", "SELECT m.ID, m.ExamMark, m.ExamTime, m.IsPass, s.JobName FROM JobInterviewMark m INNER JOIN JobInterviewSet s ON s.JobID=m.JobID"
                + " WHERE m.UserID=@u AND m.JobID=@j AND DATE(m.ExamTime)=@d ORDER BY m.ID DESC",
                SqlHelper.P("@u", userId), SqlHelper.P("@j", jobId), SqlHelper.P("@d", examTime));
        }

        /// <summary>
        /// 考生自 examTime 起作答的面试答卷：ThemaID、Question、Type、UserAnswer（考生答案）、Answer（正确答案）
        /// </summary>
        public DataSet SelectJobExam(string userId, int jobId, DateTime examTime)
        {
            // Answer rows carry no attempt key, so LastWriteTime>=@t is what limits the result to
            // answers written since examTime.
            return SqlHelper.Query("JobInterviewAnswers", "SELECT q.ThemaID, q.Question, q.Type, a.Answer AS UserAnswer, q.Answer FROM JobInterviewAnswers a"
                + " INNER JOIN ExamQuestion q ON q.ThemaID=a.ThemaID WHERE a.UserID=@u AND a.HomeWorkID=@j AND a.LastWriteTime>=@t ORDER BY a.ID",
                SqlHelper.P("@u", userId), SqlHelper.P("@j", jobId), SqlHelper.P("@t", examTime));
        }

        /// <summary>
        /// 阅卷：面试通过（IsPass=1）
        /// </summary>
        public void UpDateJobMork(int id)
        {
            // Only ever sets IsPass to 1; nothing here writes the failed value.
            SqlHelper.Execute("UPDATE JobInterviewMark SET IsPass=1, LastWriteTime=NOW() WHERE ID=@id", SqlHelper.P("@id", id));
        }

        /// <summary>
        /// 面试考生分页列表（Tables[1]）：UserName、UserID（身份证号）、Tel、ExamMark、IsPass（1 通过，2 未通过）、JobID、ExamTime；
        /// name 为姓名中的文字，startDate 非空时只取该日起参加的
        /// </summary>
        public DataSet SelectUserList(string name, int jobId, string startDate, int pageSize, int pageIndex, out int recordCount, out int pageCount)
        {
            // An empty name becomes "%%", which matches every non-NULL UserName; an empty
            // startDate disables the date test.
            return SqlHelper.Page("JobInterviewMark", "SELECT UserName, UserID, Tel, ExamMark, IsPass, JobID, ExamTime",
                " FROM JobInterviewMark WHERE JobID=@j AND UserName LIKE @n AND (@d='' OR ExamTime>=@d)", " ORDER BY ID DESC", pageSize, pageIndex,
                out recordCount, out pageCount, SqlHelper.P("@j", jobId), SqlHelper.P("@n", "%" + name + "%"), SqlHelper.P("@d", startDate));
        }

        /// <summary>
        /// 招聘考试成绩分页（Tables[1]）：UserName、UserID、JobName、Postion、ExamMark、IsPass、ExamTime；
        /// 应聘岗位、姓名为模糊查询，jobId 为空则全部考试，pass 为 1 通过、2 未通过、0 全部，考试日期在 timeStart..timeEnd 之间（空则不限）
        /// </summary>
        public DataSet AdminSelectJobIDMark(string post, string jobId, string pass, string name, string timeStart, string timeEnd, int pageSize, int pageIndex, out int recordCount, out int pageCount)
        {
            // IFNULL makes NULL post or name compare as '', so "%%" still matches those rows. pass
            // '0' and empty jobId, ts or te switch their tests off. The end date is inclusive
            // through DATE_ADD: a te of day D keeps everything before midnight starting D+1. Rows
            // with a negative ExamMark are excluded.
            string from = " FROM JobInterviewMark m LEFT JOIN JobInterviewSet j ON j.JobID=m.JobID"
                + " WHERE m.ExamMark>=0 AND IFNULL(m.Postion, '') LIKE @post AND IFNULL(m.UserName, '') LIKE @name AND (@job='' OR m.JobID=@job) AND (@pass='0' OR m.IsPass=@pass)"
                + " AND (@ts='' OR m.ExamTime>=@ts) AND (@te='' OR m.ExamTime<DATE_ADD(@te, INTERVAL 1 DAY))";
            // Ties in ExamTime are broken by newest ID.
            return SqlHelper.Page("JobInterviewMark", "SELECT m.UserName, m.UserID, j.JobName, m.Postion, m.ExamMark, m.IsPass, m.ExamTime", from,
                " ORDER BY m.ExamTime DESC, m.ID DESC", pageSize, pageIndex, out recordCount, out pageCount,
                SqlHelper.P("@post", "%" + post + "%"), SqlHelper.P("@name", "%" + name + "%"), SqlHelper.P("@job", jobId), SqlHelper.P("@pass", pass),
                SqlHelper.P("@ts", timeStart), SqlHelper.P("@te", timeEnd));
        }
    }
}
