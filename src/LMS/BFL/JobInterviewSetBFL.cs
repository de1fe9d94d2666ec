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
        public static readonly JobInterviewSetBFL Instance = new JobInterviewSetBFL();

        private const string Counts = "RadioButtons, RadioEasy, RadioCommonly, RadioHard, CheckBoxs, CheckEasy, CheckCommonly, CheckHard, "
            + "Opinions, OpinionsEasy, OpinionsCommonly, OpinionsHard, Answer, AnswerEasy, AnswerCommonly, AnswerHard";

        /// <summary>
        /// 招聘考试设置，strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetJobInterviewSetDS(string strWhere)
        {
            string sql = "SELECT * FROM JobInterviewSet";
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
            if (pageIndex < 1)
            {
                pageIndex = 1;
            }
            string from = " FROM JobInterviewSet WHERE (@post='' OR Post=@post)";
            DataSet ds = SqlHelper.Query("Total", "SELECT COUNT(*) AS Total" + from, SqlHelper.P("@post", post));
            recordCount = Convert.ToInt32(ds.Tables[0].Rows[0][0]);
            pageCount = (recordCount + pageSize - 1) / pageSize;
            DataSet page = SqlHelper.Query("JobInterviewSet", "SELECT *" + from + " ORDER BY JobID DESC LIMIT @skip, @take",
                SqlHelper.P("@post", post), SqlHelper.P("@skip", (pageIndex - 1) * pageSize), SqlHelper.P("@take", pageSize));
            ds.Tables.Add(page.Tables[0].Copy());
            return ds;
        }

        public int AddJobInterviewSet(JobInterviewSet model)
        {
            return SqlHelper.Insert("INSERT INTO JobInterviewSet (JobName, Post, ExamTime, State, RadioButtons, CheckBoxs, Opinions, Answer)"
                + " VALUES (@JobName, @Post, @ExamTime, @State, @RadioButtons, @CheckBoxs, @Opinions, @Answer)", SetParams(model));
        }

        public void UpdateJobInterviewSet(JobInterviewSet model)
        {
            SqlHelper.Execute("UPDATE JobInterviewSet SET JobName=@JobName, Post=@Post, ExamTime=@ExamTime, State=@State, RadioButtons=@RadioButtons,"
                + " CheckBoxs=@CheckBoxs, Opinions=@Opinions, Answer=@Answer WHERE JobID=@JobID", SetParams(model));
        }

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
            return SqlHelper.Query("JobInterviewSet", "SELECT RadioButtons, CheckBoxs, Opinions, Answer FROM JobInterviewSet WHERE JobID=@id", SqlHelper.P("@id", jobId));
        }

        /// <summary>
        /// 已分到各科的题数：四行（单选、多选、判断、问答），num 为该题型之和；各行另带四个题型之和
        /// </summary>
        public DataSet SelectAloneExamSetNumber(int jobId)
        {
            string sums = ", SUM(RadioButtons) AS radiobuttons, SUM(CheckBoxs) AS checkboxs, SUM(Opinions) AS opinions, SUM(Answer) AS Answer"
                + " FROM JobInterviewSetJoinTable WHERE JobID=@id";
            return SqlHelper.Query("JobInterviewSetJoinTable", "SELECT SUM(RadioButtons) AS num" + sums + " UNION ALL SELECT SUM(CheckBoxs)" + sums
                + " UNION ALL SELECT SUM(Opinions)" + sums + " UNION ALL SELECT SUM(Answer)" + sums, SqlHelper.P("@id", jobId));
        }

        /// <summary>
        /// 该科在本考试中的设置数
        /// </summary>
        public int SelectAloneExamSetNum(int courseId, int jobId)
        {
            return SqlHelper.Count("SELECT COUNT(*) FROM JobInterviewSetJoinTable WHERE CourseID=@c AND JobID=@id", SqlHelper.P("@c", courseId), SqlHelper.P("@id", jobId));
        }

        /// <summary>
        /// 各科设置列表：课程名（课程已删则空）与题数
        /// </summary>
        public DataSet SelectAloneExamCourse(int jobId)
        {
            return SqlHelper.Query("JobInterviewSetJoinTable", "SELECT c.Name, j.ID, j.JobID, j.CourseID, j.RadioButtons, j.CheckBoxs, j.Opinions, j.Answer"
                + " FROM JobInterviewSetJoinTable j LEFT JOIN Course c ON c.CourseID=j.CourseID AND c.Deleted=0 WHERE j.JobID=@id ORDER BY j.ID", SqlHelper.P("@id", jobId));
        }

        public JobInterviewSetJoinTable GetJobInterviewSetJoinTable(int courseId, int jobId)
        {
            return SqlHelper.Model<JobInterviewSetJoinTable>("SELECT * FROM JobInterviewSetJoinTable WHERE CourseID=@c AND JobID=@id",
                SqlHelper.P("@c", courseId), SqlHelper.P("@id", jobId));
        }

        public void AddJobInterviewSetJoinTable(JobInterviewSetJoinTable model)
        {
            SqlHelper.Execute("INSERT INTO JobInterviewSetJoinTable (JobID, CourseID, " + Counts + ") VALUES (@JobID, @CourseID, @"
                + Counts.Replace(", ", ", @") + ")", JoinParams(model));
        }

        /// <summary>
        /// 按考试与课程修改该科题数
        /// </summary>
        public void UpdateJobInterviewSetJoinTable(JobInterviewSetJoinTable model)
        {
            string set = "";
            foreach (string c in Counts.Split(new string[] { ", " }, StringSplitOptions.None))
            {
                set += (set == "" ? "" : ", ") + c + "=@" + c;
            }
            SqlHelper.Execute("UPDATE JobInterviewSetJoinTable SET " + set + " WHERE JobID=@JobID AND CourseID=@CourseID", JoinParams(model));
        }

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
            SqlHelper.Execute("DELETE FROM JobInterviewSetJoinTable WHERE ID=@id", SqlHelper.P("@id", joinId));
        }

        /// <summary>
        /// 某课程题库中启用的单选、多选、判断、问答题
        /// </summary>
        public DataSet SelectQuestion(int courseId)
        {
            return SqlHelper.Query("ExamQuestion", "SELECT c.Name, q.Question, q.Type, q.Difficulty, q.CourseID, q.ThemaID FROM ExamQuestion q"
                + " LEFT JOIN Course c ON c.CourseID=q.CourseID WHERE q.CourseID=@c AND q.State=1 AND q.Deleted=0 AND q.Type<=4 ORDER BY q.ThemaID",
                SqlHelper.P("@c", courseId));
        }

        public void AddJobInterviewQuestion(JobInterviewQuestion model)
        {
            SqlHelper.Execute("INSERT INTO JobInterviewQuestion (JobID, CourseID, ThemaID) VALUES (@j, @c, @t)",
                SqlHelper.P("@j", model.JobID), SqlHelper.P("@c", model.CourseID), SqlHelper.P("@t", model.ThemaID));
        }

        public void DeleteJobInterviewQuestion(int jobId)
        {
            SqlHelper.Execute("DELETE FROM JobInterviewQuestion WHERE JobID=@id", SqlHelper.P("@id", jobId));
        }

        /// <summary>
        /// 选定试题按题型（1..4）的个数，四行，列 num
        /// </summary>
        public DataSet SelectSetQuestionNum(int jobId)
        {
            return SqlHelper.Query("JobInterviewQuestion", "SELECT t.Type, (SELECT COUNT(*) FROM JobInterviewQuestion j INNER JOIN ExamQuestion q ON q.ThemaID=j.ThemaID"
                + " WHERE j.JobID=@id AND q.Type=t.Type) AS num FROM (SELECT 1 AS Type UNION ALL SELECT 2 UNION ALL SELECT 3 UNION ALL SELECT 4) t ORDER BY t.Type",
                SqlHelper.P("@id", jobId));
        }

        /// <summary>
        /// 选定试题，strWhere 为条件本身（如 "JobID=5"）；题型与难度为显示文字
        /// </summary>
        public DataSet GetJobInterviewQuestionDS(string strWhere)
        {
            return SqlHelper.Query("JobInterviewQuestion", "SELECT j.CourseID, j.ThemaID, c.Name, q.Question,"
                + " CASE q.Type WHEN 1 THEN '单选题' WHEN 2 THEN '多选题' WHEN 3 THEN '判断题' ELSE '问答题' END AS Type,"
                + " CASE q.Difficulty WHEN 1 THEN '容易' WHEN 2 THEN '普通' ELSE '困难' END AS Difficulty"
                + " FROM JobInterviewQuestion j INNER JOIN ExamQuestion q ON q.ThemaID=j.ThemaID LEFT JOIN Course c ON c.CourseID=j.CourseID"
                + " WHERE " + strWhere + " ORDER BY j.ID");
        }
    }
}
