/*
 * Data access for homework. A HomeWorkSet row holds the name, mark settings and total count per
 * question type; HomeWorkSetJoinTable rows split those counts per course and difficulty;
 * HomeWorkQuestionMark holds per-question scores; SameHomeWorkQuestion lists the fixed questions.
 * A student's attempt is a UserHomeWorkMark row with HomeWorkAnswers rows per question:
 * AddHomeWorkMark creates it, answers are inserted or updated, Modify stores the score with
 * IsPass=2, and MarkHomeWork later overwrites it with IsPass=1. Every method runs its statements
 * through SqlHelper and keeps no state besides the shared instance.
 */
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 作业设置（HomeWorkSet）、其科目题量、各题型分数与统一试题；题型 1..4，无填空题
    /// </summary>
    public class HomeWorkSetBFL
    {
        public static readonly HomeWorkSetBFL Instance = new HomeWorkSetBFL();

        /// <summary>
        /// The 18 join-table columns, shared by the INSERT, the UPDATE and parameter building so
        /// all three stay in step; every name must equal a property of HomeWorkSetJoinTable, and
        /// the space after each comma is removed by Trim or Replace.
        /// </summary>
        private const string JoinColumns = "HomeWorkID, CourseID, RadioButtons, RadioEasy, RadioCommonly, RadioHard, CheckBoxs, CheckEasy, CheckCommonly, CheckHard,"
            + " Opinions, OpinionsEasy, OpinionsCommonly, OpinionsHard, Answer, AnswerEasy, AnswerCommonly, AnswerHard";

        private static MySqlConnector.MySqlParameter[] JoinParameters(HomeWorkSetJoinTable model)
        {
            string[] columns = JoinColumns.Split(',');
            MySqlConnector.MySqlParameter[] ps = new MySqlConnector.MySqlParameter[columns.Length];
            for (int i = 0; i < columns.Length; i++)
            {
                string name = columns[i].Trim();
                ps[i] = SqlHelper.P("@" + name, typeof(HomeWorkSetJoinTable).GetProperty(name).GetValue(model, null));
            }
            return ps;
        }

        private static MySqlConnector.MySqlParameter[] SetParameters(HomeWorkSet model)
        {
            return new MySqlConnector.MySqlParameter[]
            {
                SqlHelper.P("@HomeWorkID", model.HomeWorkID), SqlHelper.P("@HomeWorkName", model.HomeWorkName), SqlHelper.P("@Mark", model.Mark),
                SqlHelper.P("@SetMarkType", model.SetMarkType), SqlHelper.P("@RadioButtons", model.RadioButtons), SqlHelper.P("@CheckBoxs", model.CheckBoxs),
                SqlHelper.P("@Opinions", model.Opinions), SqlHelper.P("@Answer", model.Answer)
            };
        }

        /// <summary>
        /// 新增作业设置，返回新的 HomeWorkID
        /// </summary>
        public int AddHomeWorkSet(HomeWorkSet model)
        {
            // HomeWorkID is not in the column list, so the database assigns it; State and
            // LastWriteTime are not set here.
            return SqlHelper.Insert("INSERT INTO HomeWorkSet (HomeWorkName, Mark, SetMarkType, RadioButtons, CheckBoxs, Opinions, Answer)"
                + " VALUES (@HomeWorkName, @Mark, @SetMarkType, @RadioButtons, @CheckBoxs, @Opinions, @Answer)", SetParameters(model));
        }

        /// <summary>
        /// 修改作业设置
        /// </summary>
        public void UpdateHomeWorkSet(HomeWorkSet model)
        {
            // Matches on model.HomeWorkID and leaves State untouched; StopHomeWork is the only
            // method in this class that writes State.
            SqlHelper.Execute("UPDATE HomeWorkSet SET HomeWorkName=@HomeWorkName, Mark=@Mark, SetMarkType=@SetMarkType, RadioButtons=@RadioButtons,"
                + " CheckBoxs=@CheckBoxs, Opinions=@Opinions, Answer=@Answer, LastWriteTime=NOW() WHERE HomeWorkID=@HomeWorkID", SetParameters(model));
        }

        /// <summary>
        /// 作业设置，没有则为 null
        /// </summary>
        public HomeWorkSet GetHomeWorkSet(int homeWorkId)
        {
            return SqlHelper.Model<HomeWorkSet>("SELECT * FROM HomeWorkSet WHERE HomeWorkID=@id", SqlHelper.P("@id", homeWorkId));
        }

        /// <summary>
        /// 同名作业数
        /// </summary>
        public int SelectPlanExam(string homeWorkName)
        {
            // Returns 0 when the name is unused, which lets a caller reject a duplicate name
            // before adding.
            return SqlHelper.Count("SELECT COUNT(*) FROM HomeWorkSet WHERE HomeWorkName=@name", SqlHelper.P("@name", homeWorkName));
        }

        /// <summary>
        /// 发布（1）或撤回（0）作业
        /// </summary>
        public void StopHomeWork(int homeWorkId, int state)
        {
            SqlHelper.Execute("UPDATE HomeWorkSet SET State=@State WHERE HomeWorkID=@id", SqlHelper.P("@State", state), SqlHelper.P("@id", homeWorkId));
        }

        /// <summary>
        /// 新增作业的一个科目的题量
        /// </summary>
        public void AddHomeWorkSetJoinTable(HomeWorkSetJoinTable model)
        {
            // The VALUES list comes from the same constant: removing spaces gives
            // "HomeWorkID,CourseID,...", and replacing each comma with ", @" after the leading "@"
            // gives "@HomeWorkID, @CourseID, ...", matching JoinParameters.
            SqlHelper.Execute("INSERT INTO HomeWorkSetJoinTable (" + JoinColumns + ") VALUES (@" + JoinColumns.Replace(" ", "").Replace(",", ", @") + ")",
                JoinParameters(model));
        }

        /// <summary>
        /// 修改作业某科目（HomeWorkID、CourseID）的题量
        /// </summary>
        public void UpdateHomeWorkSetJoinTable(HomeWorkSetJoinTable model)
        {
            string set = "";
            // Builds "HomeWorkID=@HomeWorkID, CourseID=@CourseID, RadioButtons=@RadioButtons,
            // ..."; the key columns are rewritten with the same values they are matched on, so the
            // row keeps its keys.
            foreach (string column in JoinColumns.Split(','))
            {
                set += (set == "" ? "" : ", ") + column.Trim() + "=@" + column.Trim();
            }
            SqlHelper.Execute("UPDATE HomeWorkSetJoinTable SET " + set + " WHERE HomeWorkID=@HomeWorkID AND CourseID=@CourseID", JoinParameters(model));
        }

        /// <summary>
        /// 删除作业的一个科目题量行
        /// </summary>
        public void DeleteHomeWorkSetJoinTable(int id)
        {
            // Keyed by the row's own ID, not by HomeWorkID and CourseID as the update is.
            SqlHelper.Execute("DELETE FROM HomeWorkSetJoinTable WHERE ID=@ID", SqlHelper.P("@ID", id));
        }

        /// <summary>
        /// 作业某科目的题量，没有则为 null
        /// </summary>
        public HomeWorkSetJoinTable GetHomeWorkSetJoinTable(int homeWorkId, int courseId)
        {
            return SqlHelper.Model<HomeWorkSetJoinTable>("SELECT * FROM HomeWorkSetJoinTable WHERE HomeWorkID=@id AND CourseID=@CourseID",
                SqlHelper.P("@id", homeWorkId), SqlHelper.P("@CourseID", courseId));
        }

        /// <summary>
        /// 作业中某科目的题量行数
        /// </summary>
        public int SelectPlanExamSetNum(int courseId, int homeWorkId)
        {
            // A result above 0 means this course already has a row in this homework.
            return SqlHelper.Count("SELECT COUNT(*) FROM HomeWorkSetJoinTable WHERE CourseID=@CourseID AND HomeWorkID=@id",
                SqlHelper.P("@CourseID", courseId), SqlHelper.P("@id", homeWorkId));
        }

        /// <summary>
        /// 作业设置的各题型总数
        /// </summary>
        public DataSet SelectExamSetNum(int homeWorkId)
        {
            return SqlHelper.Query("HomeWorkSet", "SELECT RadioButtons, CheckBoxs, Opinions, Answer FROM HomeWorkSet WHERE HomeWorkID=@id",
                SqlHelper.P("@id", homeWorkId));
        }

        /// <summary>
        /// 作业各科目已设的各题型题数之和（没有科目时为空）
        /// </summary>
        public DataSet SelectExamSetNumber(int homeWorkId)
        {
            // With no GROUP BY the aggregate returns one row even when nothing matches, and each
            // SUM is then DBNull rather than 0.
            return SqlHelper.Query("HomeWorkSetJoinTable", "SELECT SUM(RadioButtons) AS radiobuttons, SUM(CheckBoxs) AS checkboxs, SUM(Opinions) AS opinions,"
                + " SUM(Answer) AS Answer FROM HomeWorkSetJoinTable WHERE HomeWorkID=@id", SqlHelper.P("@id", homeWorkId));
        }

        /// <summary>
        /// 作业的科目题量行及科目名（科目已删除时 Name 为空）
        /// </summary>
        public DataSet SelectExamCourse(int homeWorkId)
        {
            // The Deleted=0 test sits in the ON clause rather than WHERE, so a deleted course only
            // blanks Name and the join-table row is still listed.
            return SqlHelper.Query("HomeWorkSetJoinTable", "SELECT c.Name, a.* FROM HomeWorkSetJoinTable a"
                + " LEFT JOIN Course c ON c.CourseID=a.CourseID AND c.Deleted=0 WHERE a.HomeWorkID=@id ORDER BY a.ID", SqlHelper.P("@id", homeWorkId));
        }

        /// <summary>
        /// 作业的科目题量行，strWhere 为条件本身（如 "HomeWorkID=5"）
        /// </summary>
        public DataSet GetPlanExemSetDS(string strWhere)
        {
            string sql = "SELECT * FROM HomeWorkSetJoinTable";
            // A null strWhere throws here; a blank value returns rows from every homework.
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("HomeWorkSetJoinTable", sql + " ORDER BY ID");
        }

        /// <summary>
        /// 保存作业（mark.ID）的各题型每题分数，替换已有的
        /// </summary>
        public void AddMarkSet(HomeWorkQuestionMark mark)
        {
            // Deleting first means this method leaves at most one score row per homework; mark.ID
            // carries the HomeWorkID. The two statements run separately, so a failing insert
            // leaves the homework with no score row.
            DeleteHomeWorkMarkSet(mark.ID);
            // Check is backquoted because CHECK is a reserved word in MySQL.
            SqlHelper.Execute("INSERT INTO HomeWorkQuestionMark (HomeWorkID, Radio, `Check`, Options, Answer, LastWriteTime)"
                + " VALUES (@id, @Radio, @Check, @Options, @Answer, @LastWriteTime)", SqlHelper.P("@id", mark.ID), SqlHelper.P("@Radio", mark.Radio),
                SqlHelper.P("@Check", mark.Check), SqlHelper.P("@Options", mark.Options), SqlHelper.P("@Answer", mark.Answer),
                SqlHelper.P("@LastWriteTime", mark.LastWriteTime));
        }

        /// <summary>
        /// 删除作业的各题型每题分数
        /// </summary>
        public void DeleteHomeWorkMarkSet(int homeWorkId)
        {
            SqlHelper.Execute("DELETE FROM HomeWorkQuestionMark WHERE HomeWorkID=@id", SqlHelper.P("@id", homeWorkId));
        }

        /// <summary>
        /// 作业的各题型每题分数（Radio、Check、Options、Answer）
        /// </summary>
        public DataSet GetExamQuestionMarkDateSet(int homeWorkId)
        {
            return SqlHelper.Query("HomeWorkQuestionMark", "SELECT Radio, `Check`, Options, Answer FROM HomeWorkQuestionMark WHERE HomeWorkID=@id",
                SqlHelper.P("@id", homeWorkId));
        }

        /// <summary>
        /// 新增一道作业统一试题
        /// </summary>
        public void AddSameQuestion(SameHomeWorkQuestion model)
        {
            SqlHelper.Execute("INSERT INTO SameHomeWorkQuestion (HomeWorkID, CourseID, ThemaID) VALUES (@id, @CourseID, @ThemaID)",
                SqlHelper.P("@id", model.HomeWorkID), SqlHelper.P("@CourseID", model.CourseID), SqlHelper.P("@ThemaID", model.ThemaID));
        }

        /// <summary>
        /// 删除作业的统一试题
        /// </summary>
        public void DeleteSameQuestion(int homeWorkId)
        {
            SqlHelper.Execute("DELETE FROM SameHomeWorkQuestion WHERE HomeWorkID=@id", SqlHelper.P("@id", homeWorkId));
        }

        /// <summary>
        /// 作业已存的统一试题数
        /// </summary>
        public int FindOneTypeQuestion(int homeWorkId)
        {
            return SqlHelper.Count("SELECT COUNT(*) FROM SameHomeWorkQuestion WHERE HomeWorkID=@id", SqlHelper.P("@id", homeWorkId));
        }

        /// <summary>
        /// 作业已存的统一试题按题型 1..4 的题数：4 行，第 0 列为题数
        /// </summary>
        public DataSet SelectHomeWorkGetNumber(int homeWorkId)
        {
            // The derived table t supplies types 1..4 and the correlated COUNT gives 0 rather than
            // a missing row, so four rows come back in Type order; for example, fixed questions of
            // types 1, 1 and 3 give num 2, 0, 1, 0.
            return SqlHelper.Query("SameHomeWorkQuestion", "SELECT (SELECT COUNT(*) FROM SameHomeWorkQuestion s INNER JOIN ExamQuestion q ON q.ThemaID=s.ThemaID"
                + " WHERE s.HomeWorkID=@id AND q.Type=t.Type) AS num, t.Type"
                + " FROM (SELECT 1 AS Type UNION ALL SELECT 2 UNION ALL SELECT 3 UNION ALL SELECT 4) t ORDER BY t.Type", SqlHelper.P("@id", homeWorkId));
        }

        /// <summary>
        /// 作业的科目题量行：CourseID 与各题型各难度的题数
        /// </summary>
        public DataSet SelectHomeWorkCourse(int homeWorkId)
        {
            return SqlHelper.Query("HomeWorkSetJoinTable", "SELECT * FROM HomeWorkSetJoinTable WHERE HomeWorkID=@id ORDER BY ID", SqlHelper.P("@id", homeWorkId));
        }

        /// <summary>
        /// 作业设置，strWhere 为条件本身（如 "HomeWorkID=5"）
        /// </summary>
        public DataSet GetHomeWorkSetDS(string strWhere)
        {
            string sql = "SELECT * FROM HomeWorkSet";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            // Unlike the other strWhere lookups, no ORDER BY is added, so row order is up to the
            // database.
            return SqlHelper.Query("HomeWorkSet", sql);
        }

        /// <summary>
        /// 作业各题型每题分数（Radio、Check、Options、Answer）；无行则按题数自动计分
        /// </summary>
        public DataSet SelectSetMark(int homeWorkId)
        {
            // Same query as GetExamQuestionMarkDateSet, so it returns no rows until AddMarkSet has
            // saved scores.
            return GetExamQuestionMarkDateSet(homeWorkId);
        }

        /// <summary>
        /// 作业的统一试题（ThemaID），strWhere 为条件本身（如 "HomeWorkID=5"），按出题顺序
        /// </summary>
        public DataSet GetHomeWorkQuestionDataSet(string strWhere)
        {
            // strWhere is required here: with an empty condition the text becomes "WHERE  ORDER
            // BY" and the query fails. Rows come in ID order.
            return SqlHelper.Query("SameHomeWorkQuestion", "SELECT ThemaID, CourseID FROM SameHomeWorkQuestion WHERE " + strWhere + " ORDER BY ID");
        }

        /// <summary>
        /// 学员在某作业中的成绩行（ID、ExamMark、IsPass），未做过则无行
        /// </summary>
        public DataSet FindHomeWorkMsg(string userId, int homeWorkId)
        {
            // Newest attempt first, so row 0 is the latest when a student has several attempts.
            return SqlHelper.Query("UserHomeWorkMark", "SELECT ID, ExamMark, IsPass FROM UserHomeWorkMark WHERE UserID=@u AND HomeWorkID=@h ORDER BY ID DESC",
                SqlHelper.P("@u", userId), SqlHelper.P("@h", homeWorkId));
        }

        /// <summary>
        /// 开始作业时新增学员的成绩行，返回新的 ID
        /// </summary>
        public int AddHomeWorkMark(UserHomeWorkMark model)
        {
            // ExamMark, IsPass and both times are taken from the model as given; Modify and
            // MarkHomeWork later overwrite ExamMark and IsPass.
            return SqlHelper.Insert("INSERT INTO UserHomeWorkMark (UserID, HomeWorkID, ExamMark, ExamTime, IsPass, LastWriteTime) VALUES (@u, @h, @m, @t, @p, @w)",
                SqlHelper.P("@u", model.UserID), SqlHelper.P("@h", model.HomeWorkID), SqlHelper.P("@m", model.ExamMark), SqlHelper.P("@t", model.ExamTime),
                SqlHelper.P("@p", model.IsPass), SqlHelper.P("@w", model.LastWriteTime));
        }

        /// <summary>
        /// 交作业：写入成绩（问答题待批阅），记为未阅（IsPass=2）；返回改动的行数
        /// </summary>
        public int Modify(int id, int mark)
        {
            // Keyed by the attempt's own ID as returned by AddHomeWorkMark; a result of 0 means no
            // row had that ID.
            return SqlHelper.Execute("UPDATE UserHomeWorkMark SET ExamMark=@m, IsPass=2, LastWriteTime=NOW() WHERE ID=@id", SqlHelper.P("@m", mark), SqlHelper.P("@id", id));
        }

        /// <summary>
        /// 删除学员在某作业中的全部答案
        /// </summary>
        public void DeleteOldHomeWork(HomeWorkAnswers model)
        {
            // Removes every answer row for this student and homework, after which InsertAnswer can
            // write a fresh set without leftover rows.
            SqlHelper.Execute("DELETE FROM HomeWorkAnswers WHERE HomeWorkID=@h AND UserID=@u", SqlHelper.P("@h", model.HomeWorkID), SqlHelper.P("@u", model.UserID));
        }

        /// <summary>
        /// 为作业中的一道题新增学员答案行
        /// </summary>
        public void InsertAnswer(HomeWorkAnswers model)
        {
            SqlHelper.Execute("INSERT INTO HomeWorkAnswers (UserID, HomeWorkID, ThemaID, Answer, LastWriteTime) VALUES (@u, @h, @q, @a, NOW())",
                SqlHelper.P("@u", model.UserID), SqlHelper.P("@h", model.HomeWorkID), SqlHelper.P("@q", model.ThemaID), SqlHelper.P("@a", model.Answer));
        }

        /// <summary>
        /// 保存学员对一道作业题的答案，返回找到的行数
        /// </summary>
        public int ModifyAnswer(HomeWorkAnswers model)
        {
            // A count of 0 means there was no row to update; only InsertAnswer creates one.
            return SqlHelper.Execute("UPDATE HomeWorkAnswers SET Answer=@a, LastWriteTime=NOW() WHERE ThemaID=@q AND HomeWorkID=@h AND UserID=@u",
                SqlHelper.P("@a", model.Answer), SqlHelper.P("@q", model.ThemaID), SqlHelper.P("@h", model.HomeWorkID), SqlHelper.P("@u", model.UserID));
        }

        /// <summary>
        /// 培训计划（PlanID、PlanName 等），strWhere 为条件本身（如 " deleted=0"）
        /// </summary>
        public DataSet GetPlanDS(string strWhere)
        {
            string sql = "SELECT * FROM Plan";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            // A null strWhere throws at the Trim above; a blank one returns every plan.
            return SqlHelper.Query("Plan", sql + " ORDER BY PlanID");
        }

        /// <summary>
        /// 计划中作业活动（Type 3）所配置的作业：HomeWorkID、HomeWorkName
        /// </summary>
        public DataSet GetHomeExem(int planId)
        {
            // A Type 3 activity stores the HomeWorkID in its ActivityID column; deleted activities
            // are skipped, and rows follow the activity ID order.
            return SqlHelper.Query("HomeWorkSet", "SELECT h.HomeWorkID, h.HomeWorkName FROM Activity a INNER JOIN HomeWorkSet h ON h.HomeWorkID=a.ActivityID"
                + " WHERE a.PlanID=@p AND a.Type=3 AND a.Deleted=0 ORDER BY a.ID", SqlHelper.P("@p", planId));
        }

        /// <summary>
        /// 已交某作业的学员：UserID、HomeWorkID、ExamMark、IsPass（1 已阅）、ExamTime；date 为 yyyy-MM-dd 时只取当天开始的作业，空则全部
        /// </summary>
        public DataSet GetAbleExemUser(int homeWorkId, string date)
        {
            // Rows whose ExamMark is negative or NULL are left out; with date "" the first OR term
            // is true, so the date filter is off.
            return SqlHelper.Query("UserHomeWorkMark", "SELECT UserID, HomeWorkID, ExamMark, IsPass, ExamTime FROM UserHomeWorkMark"
                + " WHERE HomeWorkID=@h AND ExamMark>=0 AND (@d='' OR DATE(ExamTime)=@d) ORDER BY ExamTime DESC, ID DESC",
                SqlHelper.P("@h", homeWorkId), SqlHelper.P("@d", date));
        }

        /// <summary>
        /// 学员某作业的答案，供批阅：ThemaID、Question、Type、UserAnswer（学员答案）、Answer（正确答案）
        /// </summary>
        public DataSet SelectUserHomeWork(string userId, int homeWorkId)
        {
            // The INNER JOIN drops answers whose question no longer exists in ExamQuestion; rows
            // follow answer ID order.
            return SqlHelper.Query("HomeWorkAnswers", "SELECT q.ThemaID, q.Question, q.Type, a.Answer AS UserAnswer, q.Answer FROM HomeWorkAnswers a"
                + " INNER JOIN ExamQuestion q ON q.ThemaID=a.ThemaID WHERE a.UserID=@u AND a.HomeWorkID=@h ORDER BY a.ID",
                SqlHelper.P("@u", userId), SqlHelper.P("@h", homeWorkId));
        }

        /// <summary>
        /// 批阅作业：成绩改为 mark，记为已阅（IsPass=1）
        /// </summary>
        public void MarkHomeWork(string userId, int homeWorkId, int mark)
        {
            // Matched by user and homework rather than attempt ID, so every attempt row this
            // student has for this homework receives the same mark.
            SqlHelper.Execute("UPDATE UserHomeWorkMark SET ExamMark=@m, IsPass=1, LastWriteTime=NOW() WHERE UserID=@u AND HomeWorkID=@h",
                SqlHelper.P("@m", mark), SqlHelper.P("@u", userId), SqlHelper.P("@h", homeWorkId));
        }
    }
}
