/*
 * Maintains the settings of four kinds of exam, each identified by a category number that is also
 * stored in shared tables: course exams (1, ExemOptionsSetting), plan exams (2, PlanExamSet),
 * ability exams (3, AbilitiesExamSet) and stand-alone exams (4, AloneExamSet). Most inserts and
 * updates come from a column-list constant: InsertSql and SetSql turn it into SQL, and
 * ModelParameters reads the matching model properties by reflection. Each constant, the table's
 * columns and the model's property names must therefore agree. Per-question marks
 * (ExamQuestionMark) and fixed question sets (SameQuestion) are keyed by exam ID plus category and
 * are replaced by delete-then-insert.
 */
using System.Collections.Generic;
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 考试设置：课程考试（ExemOptionsSetting，类别 1）、计划考试（PlanExamSet，类别 2）、
    /// 独立考试（AloneExamSet，类别 4）
    /// </summary>
    public class ExemOptionsSettingBFL
    {
        /// <summary>
        /// The class keeps only constants, so this one instance serves every caller.
        /// </summary>
        public static readonly ExemOptionsSettingBFL Instance = new ExemOptionsSettingBFL();

        /// <summary>
        /// 课程考试设置列表，strWhere 以 " and ..." 接在条件后
        /// </summary>
        public IList<ExemOptionsSetting> GetExemOptionsSettingList(string strWhere)
        {
            // The 1=1 prefix lets an empty strWhere list every course-exam setting.
            return SqlHelper.List<ExemOptionsSetting>("SELECT * FROM ExemOptionsSetting WHERE 1=1" + strWhere);
        }

        /// <summary>
        /// 课程考试设置，strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetExemOptionsSettingDS(string strWhere)
        {
            string sql = "SELECT * FROM ExemOptionsSetting";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("ExemOptionsSetting", sql);
        }

        /// <summary>
        /// 独立考试设置，strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetAloneExemSetDataSet(string strWhere)
        {
            string sql = "SELECT * FROM AloneExamSet";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("AloneExamSet", sql);
        }

        /// <summary>
        /// 需要阅卷的课程考试答卷数
        /// </summary>
        public int GetElectiveExamNeedCheckNum()
        {
            return NeedCheckNum("ExemOptionsSetting", 1);
        }

        /// <summary>
        /// 需要阅卷的计划考试答卷数
        /// </summary>
        public int GetPlanExamNeedCheckNum()
        {
            return NeedCheckNum("PlanExamSet", 2);
        }

        /// <summary>
        /// 需要阅卷的独立考试答卷数
        /// </summary>
        public int GetAloneExamNeedCheckNum()
        {
            return NeedCheckNum("AloneExamSet", 4);
        }

        /// <summary>
        /// 已交卷（ExamMark>=0）、未阅卷（state=0）且考试设置有问答题的成绩数
        /// </summary>
        private int NeedCheckNum(string setTable, int type)
        {
            // A parameter cannot name a table, so setTable is spliced into the SQL as text. ExamID
            // numbers can repeat across categories, so m.Type must be the category of setTable,
            // otherwise rows from another kind of exam would join. ExamMark>=0 with state=0
            // selects submitted, unmarked papers, and s.Answer>0 keeps only exams set to include
            // Answer-type questions. Each matching UserExamMark row counts once.
            return SqlHelper.Count("SELECT COUNT(*) FROM UserExamMark m INNER JOIN " + setTable + " s ON s.ExamID=m.ExamID"
                + " WHERE m.Type=@Type AND m.ExamMark>=0 AND m.state=0 AND s.Answer>0",
                SqlHelper.P("@Type", type));
        }

        /// <summary>
        /// ExemOptionsSetting 的可写列（ExamID 除外）
        /// </summary>
        private const string ExemColumns = "CourseID, ExamTime, ExamDate, PassMark, IsCanRetry, ReExam, SetType, SetMarkType, ShowAnswer, Exercise,"
            + " RadioButtons, RadioEasy, RadioCommonly, RadioHard, CheckBoxs, CheckEasy, CheckCommonly, CheckHard,"
            + " Opinions, OpinionsEasy, OpinionsCommonly, OpinionsHard, Answer, AnswerEasy, AnswerCommonly, AnswerHard,"
            + " Cloze, ClozeEasy, ClozeCommonly, ClozeHard";

        private static MySqlConnector.MySqlParameter[] ExemParameters(ExemOptionsSetting model)
        {
            List<MySqlConnector.MySqlParameter> ps = new List<MySqlConnector.MySqlParameter>();
            // Split keeps the space that follows each comma, and Trim removes it before the name
            // is used.
            foreach (string column in ExemColumns.Split(','))
            {
                string name = column.Trim();
                ps.Add(SqlHelper.P("@" + name, typeof(ExemOptionsSetting).GetProperty(name).GetValue(model, null)));
            }
            ps.Add(SqlHelper.P("@ExamID", model.ExamID));
            return ps.ToArray();
        }

        /// <summary>
        /// 新增课程考试设置；按题型设分（SetMarkType 2）时另存其各题型分数（类别 1），统一设置的按 100/题数计分，不存分数
        /// </summary>
        public void AddExemOptionsSetting(ExemOptionsSetting model, ExamQuestionMark mark)
        {
            // The VALUES list is derived from the column list. Removing spaces gives
            // "CourseID,ExamTime,...", and replacing each comma with ", @" after the leading "@"
            // gives "@CourseID, @ExamTime, ...".
            int examId = SqlHelper.Insert("INSERT INTO ExemOptionsSetting (" + ExemColumns + ") VALUES (@" + ExemColumns.Replace(" ", "").Replace(",", ", @") + ")",
                ExemParameters(model));
            // The mark row is keyed by the new ExamID, so it can only be saved once the insert has
            // returned it. mark must not be null, even when its marks are not kept.
            mark.ExamID = examId;
            KeepMarkSet(model, mark);
        }

        /// <summary>
        /// 修改课程考试设置；各题型分数只在按题型设分时保留
        /// </summary>
        public void UpdateExemOptionsSetting(ExemOptionsSetting model, ExamQuestionMark mark)
        {
            // This builds "CourseID=@CourseID, ExamTime=@ExamTime, ..." in the same way as SetSql.
            string set = "";
            foreach (string column in ExemColumns.Split(','))
            {
                set += (set == "" ? "" : ", ") + column.Trim() + "=@" + column.Trim();
            }
            // LastWriteTime comes from the database clock, not from the model.
            SqlHelper.Execute("UPDATE ExemOptionsSetting SET " + set + ", LastWriteTime=NOW() WHERE ExamID=@ExamID", ExemParameters(model));
            // ExamID is nullable on this model. A null one makes the update match no row, and
            // .Value then throws after the statement has run.
            mark.ExamID = model.ExamID.Value;
            KeepMarkSet(model, mark);
        }

        /// <summary>
        /// 课程考试的各题型分数：按题型设分（SetMarkType 2）时保存（替换已有的），否则删除
        /// </summary>
        private void KeepMarkSet(ExemOptionsSetting model, ExamQuestionMark mark)
        {
            // SetMarkType 2 is per-question-type marking. Any other value deletes the stored mark
            // row for this exam and category, so switching modes leaves no old marks behind.
            if (model.SetMarkType == 2)
            {
                AddMarkSet(mark);
            }
            else
            {
                DeleteSameMarkSet(mark.ExamID, mark.Type);
            }
        }

        private static MySqlConnector.MySqlParameter[] MarkParameters(ExamQuestionMark mark)
        {
            return new MySqlConnector.MySqlParameter[]
            {
                SqlHelper.P("@ExamID", mark.ExamID), SqlHelper.P("@Type", mark.Type), SqlHelper.P("@Radio", mark.Radio), SqlHelper.P("@Check", mark.Check),
                SqlHelper.P("@Options", mark.Options), SqlHelper.P("@Answer", mark.Answer), SqlHelper.P("@Cloze", mark.Cloze),
                SqlHelper.P("@LastWriteTime", mark.LastWriteTime)
            };
        }

        /// <summary>
        /// 课程考试设置，没有则为 null
        /// </summary>
        public ExemOptionsSetting GetExemOptionsSetting(int examId)
        {
            return SqlHelper.Model<ExemOptionsSetting>("SELECT * FROM ExemOptionsSetting WHERE ExamID=@ExamID", SqlHelper.P("@ExamID", examId));
        }

        /// <summary>
        /// 课程考试设置（各题型各难度的题数）
        /// </summary>
        public ExemOptionsSetting GetExemOptionsSet(int examId)
        {
            // This returns the same row as GetExemOptionsSetting.
            return GetExemOptionsSetting(examId);
        }

        /// <summary>
        /// 课程考试设置的一行，另带课程名 Name
        /// </summary>
        public DataSet GetExemDS(int examId)
        {
            // The INNER JOIN returns no row when the setting's course is missing from Course, even
            // though the setting exists.
            return SqlHelper.Query("ExemOptionsSetting", "SELECT s.*, c.Name FROM ExemOptionsSetting s INNER JOIN Course c ON c.CourseID=s.CourseID WHERE s.ExamID=@ExamID",
                SqlHelper.P("@ExamID", examId));
        }

        /// <summary>
        /// 课程考试设置分页列表（表 1 为当页的行，含课程名 Name）；courseId 为 0 时不限课程，courseName 按课程名模糊查找
        /// </summary>
        public DataSet GetExemDSOne(int courseId, int pageSize, int pageIndex, out int recordCount, out int pageCount, string courseName)
        {
            // @CourseID=0 turns off the course filter, and courseName is wrapped in %. Called with
            // courseId 0 and "", it lists every setting. A null courseName concatenates as empty
            // and matches all courses too, and % or _ inside the name act as wildcards. The select
            // list, the FROM/WHERE part and ORDER BY are passed to SqlHelper.Page separately.
            return SqlHelper.Page("ExemOptionsSetting", "SELECT s.*, c.Name",
                " FROM ExemOptionsSetting s INNER JOIN Course c ON c.CourseID=s.CourseID WHERE (@CourseID=0 OR s.CourseID=@CourseID) AND c.Name LIKE @Name",
                " ORDER BY s.ExamID DESC", pageSize, pageIndex, out recordCount, out pageCount,
                SqlHelper.P("@CourseID", courseId), SqlHelper.P("@Name", "%" + courseName + "%"));
        }

        /// <summary>
        /// 删除课程考试设置及其题目分数
        /// </summary>
        public void DeleteExemOptionsSetting(int examId)
        {
            // The Type=1 condition leaves alone the marks of other categories that use the same
            // ExamID number.
            SqlHelper.Execute("DELETE FROM ExamQuestionMark WHERE ExamID=@ExamID AND Type=1", SqlHelper.P("@ExamID", examId));
            SqlHelper.Execute("DELETE FROM ExemOptionsSetting WHERE ExamID=@ExamID", SqlHelper.P("@ExamID", examId));
        }

        /// <summary>
        /// 课程已有的考试设置数
        /// </summary>
        public int SelectSetMessage(int courseId)
        {
            return SqlHelper.Count("SELECT COUNT(*) FROM ExemOptionsSetting WHERE CourseID=@CourseID", SqlHelper.P("@CourseID", courseId));
        }

        /// <summary>
        /// 课程题库中启用的题数：15 行，题型 1..5 × 难度 1..3
        /// </summary>
        public DataSet SelectQuestionClassNum(int courseId)
        {
            // The 15-row shape comes from AchievementBFL.FindExamNum, which this delegates to.
            return AchievementBFL.Instance.FindExamNum(courseId);
        }

        /// <summary>
        /// 课程题库中某题型启用的题数
        /// </summary>
        public int SelectQustionNum(int courseId, int questionType)
        {
            // Only questions with State=1 and Deleted=0 are counted, across all difficulties.
            return SqlHelper.Count("SELECT COUNT(*) FROM ExamQuestion WHERE CourseID=@CourseID AND Type=@Type AND State=1 AND Deleted=0",
                SqlHelper.P("@CourseID", courseId), SqlHelper.P("@Type", questionType));
        }

        /// <summary>
        /// 课程题库中某题型某难度启用的题数
        /// </summary>
        public int SelectQustionNum(int courseId, int questionType, int difficulty)
        {
            return SqlHelper.Count("SELECT COUNT(*) FROM ExamQuestion WHERE CourseID=@CourseID AND Type=@Type AND Difficulty=@Difficulty AND State=1 AND Deleted=0",
                SqlHelper.P("@CourseID", courseId), SqlHelper.P("@Type", questionType), SqlHelper.P("@Difficulty", difficulty));
        }

        /// <summary>
        /// 考试的各题型每题分数（Radio、Check、Options、Answer、Cloze），type 为考试类别
        /// </summary>
        public DataSet GetExamQuestionMarkDateSet(int examId, int type)
        {
            // No row is stored when an exam is not marked per question type (see KeepMarkSet), so
            // this result can hold no rows.
            return SqlHelper.Query("ExamQuestionMark", "SELECT Radio, `Check`, Options, Answer, Cloze FROM ExamQuestionMark WHERE ExamID=@ExamID AND Type=@Type",
                SqlHelper.P("@ExamID", examId), SqlHelper.P("@Type", type));
        }

        /// <summary>
        /// AloneExamSet 的可写列（ExamID、state 除外）
        /// </summary>
        private const string AloneColumns = "ExamName, ExamType, ExamTime, StartTime, EndTime, PassMark, IsCanRetry, ReExam, SetType, SetMarkType, ShowAnswer, Exercise,"
            + " RadioButtons, CheckBoxs, Opinions, Answer, Cloze";

        /// <summary>
        /// 按列名取模型属性作参数，另加 @ExamID（模型有 ExamID 时）
        /// </summary>
        private static MySqlConnector.MySqlParameter[] ModelParameters(object model, string columns)
        {
            // Unlike ExemParameters, a column with no matching property on the model's runtime
            // type is skipped instead of throwing. Its placeholder then stays in the SQL without a
            // value.
            List<MySqlConnector.MySqlParameter> ps = new List<MySqlConnector.MySqlParameter>();
            // Appending ", ExamID" supplies the key the update WHERE clauses use. A model without
            // an ExamID property just gets no @ExamID, like any other missing column.
            foreach (string column in (columns + ", ExamID").Split(','))
            {
                System.Reflection.PropertyInfo property = model.GetType().GetProperty(column.Trim());
                if (property != null)
                {
                    ps.Add(SqlHelper.P("@" + column.Trim(), property.GetValue(model, null)));
                }
            }
            return ps.ToArray();
        }

        private static string InsertSql(string table, string columns)
        {
            // For example, table t with columns "A, B" gives "INSERT INTO t (A, B) VALUES (@A,
            // @B)".
            return "INSERT INTO " + table + " (" + columns + ") VALUES (@" + columns.Replace(" ", "").Replace(",", ", @") + ")";
        }

        private static string SetSql(string columns)
        {
            // For "A, B" this returns "A=@A, B=@B"; the empty start keeps a separator from being
            // put before the first pair.
            string set = "";
            foreach (string column in columns.Split(','))
            {
                set += (set == "" ? "" : ", ") + column.Trim() + "=@" + column.Trim();
            }
            return set;
        }

        /// <summary>
        /// 新增单独考试设置，返回新的 ExamID
        /// </summary>
        public int AddAloneExamSet(AloneExamSet model)
        {
            // The insert has no placeholder for the @ExamID that ModelParameters adds. state is
            // not in AloneColumns, so the insert leaves that column to the table.
            return SqlHelper.Insert(InsertSql("AloneExamSet", AloneColumns), ModelParameters(model, AloneColumns));
        }

        /// <summary>
        /// 修改单独考试设置
        /// </summary>
        public void UpdateAloneExamSet(AloneExamSet model)
        {
            // state is not in AloneColumns, so editing a setting keeps its enabled state;
            // StopAloneExam is the method here that changes it.
            SqlHelper.Execute("UPDATE AloneExamSet SET " + SetSql(AloneColumns) + ", LastWriteTime=NOW() WHERE ExamID=@ExamID", ModelParameters(model, AloneColumns));
        }

        /// <summary>
        /// 单独考试设置，没有则为 null
        /// </summary>
        public AloneExamSet GetAloneExamSet(int examId)
        {
            return SqlHelper.Model<AloneExamSet>("SELECT * FROM AloneExamSet WHERE ExamID=@ExamID", SqlHelper.P("@ExamID", examId));
        }

        /// <summary>
        /// 同名单独考试数
        /// </summary>
        public int SelectAloneExam(string examName)
        {
            // The match on ExamName is exact, and an exam being edited counts itself if its name
            // is unchanged.
            return SqlHelper.Count("SELECT COUNT(*) FROM AloneExamSet WHERE ExamName=@ExamName", SqlHelper.P("@ExamName", examName));
        }

        /// <summary>
        /// 启用（1）或停用（0）单独考试
        /// </summary>
        public void StopAloneExam(int examId, int state)
        {
            SqlHelper.Execute("UPDATE AloneExamSet SET state=@state WHERE ExamID=@ExamID", SqlHelper.P("@state", state), SqlHelper.P("@ExamID", examId));
        }

        /// <summary>
        /// 删除单独考试及其科目题量、考生、统一试题和题目分数
        /// </summary>
        public void DeleteExamName(int examId)
        {
            // Child rows are deleted first and the setting row last. SameQuestion and
            // ExamQuestionMark hold rows for every category, so Type=4 limits them to this
            // stand-alone exam. The join table links by ExamNameID, while AloneExamUsers uses
            // ExamID.
            SqlHelper.Execute("DELETE FROM AloneExamSetJoinTable WHERE ExamNameID=@ExamID", SqlHelper.P("@ExamID", examId));
            SqlHelper.Execute("DELETE FROM AloneExamUsers WHERE ExamID=@ExamID", SqlHelper.P("@ExamID", examId));
            SqlHelper.Execute("DELETE FROM SameQuestion WHERE ExamNameID=@ExamID AND Type=4", SqlHelper.P("@ExamID", examId));
            SqlHelper.Execute("DELETE FROM ExamQuestionMark WHERE ExamID=@ExamID AND Type=4", SqlHelper.P("@ExamID", examId));
            SqlHelper.Execute("DELETE FROM AloneExamSet WHERE ExamID=@ExamID", SqlHelper.P("@ExamID", examId));
        }

        /// <summary>
        /// 单独考试列表（新的在前），strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetExamNameDS(string strWhere)
        {
            string sql = "SELECT * FROM AloneExamSet";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            // Any ordering has to stay out of strWhere, since ORDER BY ExamID DESC is always
            // appended.
            return SqlHelper.Query("AloneExamSet", sql + " ORDER BY ExamID DESC");
        }

        /// <summary>
        /// 单独考试的科目题量行，strWhere 为条件本身（如 "ExamNameID=5"）
        /// </summary>
        public DataSet GetAloneExemSetDS(string strWhere)
        {
            string sql = "SELECT * FROM AloneExamSetJoinTable";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("AloneExamSetJoinTable", sql + " ORDER BY ID");
        }

        /// <summary>
        /// 科目题量行的列（ID 除外）
        /// </summary>
        private const string JoinColumns = "ExamNameID, CourseID, RadioButtons, RadioEasy, RadioCommonly, RadioHard, CheckBoxs, CheckEasy, CheckCommonly, CheckHard,"
            + " Opinions, OpinionsEasy, OpinionsCommonly, OpinionsHard, Answer, AnswerEasy, AnswerCommonly, AnswerHard,"
            + " Cloze, ClozeEasy, ClozeCommonly, ClozeHard";

        /// <summary>
        /// 新增单独考试的一个科目的题量
        /// </summary>
        public void AddAloneExamJoinTable(AloneExamSetJoinTable model)
        {
            // JoinColumns includes ExamNameID and CourseID, so the model must carry both before it
            // is inserted.
            SqlHelper.Execute(InsertSql("AloneExamSetJoinTable", JoinColumns), ModelParameters(model, JoinColumns));
        }

        /// <summary>
        /// 修改单独考试某科目（ExamNameID、CourseID）的题量
        /// </summary>
        public void UpdateAloneExamJoinTable(AloneExamSetJoinTable model)
        {
            // The row is found by ExamNameID and CourseID. Both are also in the SET list, so they
            // are rewritten with the same values; the row's own ID is not used.
            SqlHelper.Execute("UPDATE AloneExamSetJoinTable SET " + SetSql(JoinColumns) + " WHERE ExamNameID=@ExamNameID AND CourseID=@CourseID",
                ModelParameters(model, JoinColumns));
        }

        /// <summary>
        /// 删除一个科目题量行
        /// </summary>
        public void DeleteAloneExamJoinTable(int id)
        {
            // This removes by the row's own ID, whereas the update finds rows by exam and course.
            SqlHelper.Execute("DELETE FROM AloneExamSetJoinTable WHERE ID=@ID", SqlHelper.P("@ID", id));
        }

        /// <summary>
        /// 单独考试某科目的题量，没有则为 null
        /// </summary>
        public AloneExamSetJoinTable GetAloneExamJoinTable(int courseId, int examId)
        {
            // courseId comes before examId in this signature, the reverse of the SQL's own order
            // of exam and course in most other methods.
            return SqlHelper.Model<AloneExamSetJoinTable>("SELECT * FROM AloneExamSetJoinTable WHERE CourseID=@CourseID AND ExamNameID=@ExamID",
                SqlHelper.P("@CourseID", courseId), SqlHelper.P("@ExamID", examId));
        }

        /// <summary>
        /// 单独考试设置的各题型总数
        /// </summary>
        public DataSet SelectAloneExamSetNum(int examId)
        {
            // These totals are stored on the exam itself; SelectAloneExamSetNumber instead adds up
            // the per-course rows.
            return SqlHelper.Query("AloneExamSet", "SELECT RadioButtons, CheckBoxs, Opinions, Answer, Cloze FROM AloneExamSet WHERE ExamID=@ExamID",
                SqlHelper.P("@ExamID", examId));
        }

        /// <summary>
        /// 单独考试中某科目的题量行数
        /// </summary>
        public int SelectAloneExamSetNum(int courseId, int examId)
        {
            // This counts join rows, so a result above 0 means the course is already part of the
            // exam.
            return SqlHelper.Count("SELECT COUNT(*) FROM AloneExamSetJoinTable WHERE CourseID=@CourseID AND ExamNameID=@ExamID",
                SqlHelper.P("@CourseID", courseId), SqlHelper.P("@ExamID", examId));
        }

        /// <summary>
        /// 单独考试各科目已设的各题型题数之和（没有科目时为空）
        /// </summary>
        public DataSet SelectAloneExamSetNumber(int examId)
        {
            // An aggregate without GROUP BY returns one row. The first three aliases are lower
            // case, while Answer and Cloze keep their case.
            return SqlHelper.Query("AloneExamSetJoinTable", "SELECT SUM(RadioButtons) AS radiobuttons, SUM(CheckBoxs) AS checkboxs, SUM(Opinions) AS opinions,"
                + " SUM(Answer) AS Answer, SUM(Cloze) AS Cloze FROM AloneExamSetJoinTable WHERE ExamNameID=@ExamID", SqlHelper.P("@ExamID", examId));
        }

        /// <summary>
        /// 单独考试的科目题量行及科目名（科目已删除或停用时 Name 为空）
        /// </summary>
        public DataSet SelectAloneExamCourse(int examId)
        {
            // c.Name comes first, followed by every column of the join table.
            return SqlHelper.Query("AloneExamSetJoinTable", "SELECT c.Name, a.* FROM AloneExamSetJoinTable a"
                + " LEFT JOIN Course c ON c.CourseID=a.CourseID AND c.Deleted=0 WHERE a.ExamNameID=@ExamID ORDER BY a.ID", SqlHelper.P("@ExamID", examId));
        }

        /// <summary>
        /// 以 users 替换单独考试的考生
        /// </summary>
        public void SaveAloneExamUser(int examId, IList<AloneExamUsers> users)
        {
            // All existing examinees are deleted first, so an empty list removes them all. Only
            // UserID is read from each item; ExamID comes from the argument.
            SqlHelper.Execute("DELETE FROM AloneExamUsers WHERE ExamID=@ExamID", SqlHelper.P("@ExamID", examId));
            foreach (AloneExamUsers user in users)
            {
                SqlHelper.Execute("INSERT INTO AloneExamUsers (ExamID, UserID) VALUES (@ExamID, @UserID)",
                    SqlHelper.P("@ExamID", examId), SqlHelper.P("@UserID", user.UserID));
            }
        }

        /// <summary>
        /// 发出考试通知（一条消息，RecID 为逗号分隔的收件人）
        /// </summary>
        public void AddByFilterSMessage(SMessage model)
        {
            SqlHelper.Execute("INSERT INTO SMessage (SenderID, RecID, Comefrom, Title, SMSState, ReadState, URL2, URLText2, LastWriteTime)"
                + " VALUES (@SenderID, @RecID, @Comefrom, @Title, @SMSState, @ReadState, @URL2, @URLText2, @LastWriteTime)",
                SqlHelper.P("@SenderID", model.SenderID), SqlHelper.P("@RecID", model.RecID), SqlHelper.P("@Comefrom", model.Comefrom),
                SqlHelper.P("@Title", model.Title), SqlHelper.P("@SMSState", model.SMSState), SqlHelper.P("@ReadState", model.ReadState),
                SqlHelper.P("@URL2", model.URL2), SqlHelper.P("@URLText2", model.URLText2), SqlHelper.P("@LastWriteTime", model.LastWriteTime));
        }

        /// <summary>
        /// AbilitiesExamSet 的可写列（ExamID 除外）
        /// </summary>
        private const string AbilityColumns = "CourseID, ExamName, ExamTime, PassMark, IsCanRetry, ReExam, SetType, SetMarkType, ShowAnswer, Exercise,"
            + " RadioButtons, RadioEasy, RadioCommonly, RadioHard, CheckBoxs, CheckEasy, CheckCommonly, CheckHard,"
            + " Opinions, OpinionsEasy, OpinionsCommonly, OpinionsHard, Answer, AnswerEasy, AnswerCommonly, AnswerHard,"
            + " Cloze, ClozeEasy, ClozeCommonly, ClozeHard";

        /// <summary>
        /// 新增能力考试设置、其题目分数（类别 3）及统一试题（SetType 2 时取 sameQuestions 的 CourseID、ThemaID），返回新的 ExamID。
        /// 保存前以“保存试题”存于考试 0 下的试题属于此考试，随之删去，下一个新考试另行生成
        /// </summary>
        public int AddAbilitiesExamSet(AbilitiesExamSet model, ExamQuestionMark mark, DataSet sameQuestions)
        {
            // The new ID is written back into the model because SaveAbilityMarkAndQuestions keys
            // both the marks and the fixed questions by model.ExamID.
            model.ExamID = SqlHelper.Insert(InsertSql("AbilitiesExamSet", AbilityColumns), ModelParameters(model, AbilityColumns));
            SaveAbilityMarkAndQuestions(model, mark, sameQuestions);
            // This runs after the new exam's rows are saved. UpdateAbilitiesExamSet does not clear
            // exam 0.
            DeleteSameQuestion(0, 3);
            return model.ExamID;
        }

        /// <summary>
        /// 修改能力考试设置，并替换其题目分数及统一试题
        /// </summary>
        public void UpdateAbilitiesExamSet(AbilitiesExamSet model, ExamQuestionMark mark, DataSet sameQuestions)
        {
            // ModelParameters takes @ExamID from the model, which must already hold the exam's ID.
            SqlHelper.Execute("UPDATE AbilitiesExamSet SET " + SetSql(AbilityColumns) + ", LastWriteTime=NOW() WHERE ExamID=@ExamID",
                ModelParameters(model, AbilityColumns));
            SaveAbilityMarkAndQuestions(model, mark, sameQuestions);
        }

        private void SaveAbilityMarkAndQuestions(AbilitiesExamSet model, ExamQuestionMark mark, DataSet sameQuestions)
        {
            // Both the mark row and the fixed questions take the exam's ID from the model.
            mark.ExamID = model.ExamID;
            // Marks are saved under mark.Type whatever SetMarkType is. Course exams go through
            // KeepMarkSet instead, which can delete them.
            AddMarkSet(mark);
            // Existing fixed questions are removed even when SetType is not 2 or sameQuestions is
            // null, so switching away from fixed questions clears them.
            DeleteSameQuestion(model.ExamID, 3);
            if (model.SetType == 2 && sameQuestions != null)
            {
                foreach (DataRow row in sameQuestions.Tables[0].Rows)
                {
                    SameQuestion question = new SameQuestion();
                    question.ExamNameID = model.ExamID;
                    // Values go through ToString and int.Parse. A DBNull cell becomes "" and
                    // throws, which stops the loop with the rows added so far kept.
                    question.CourseID = int.Parse(row["CourseID"].ToString());
                    question.ThemaID = int.Parse(row["ThemaID"].ToString());
                    // Category 3 ties these rows to ability exams, matching the delete above.
                    question.Type = 3;
                    AddSameQuestion(question);
                }
            }
        }

        /// <summary>
        /// 能力考试设置，没有则为 null
        /// </summary>
        public AbilitiesExamSet GetAbilitiesExamSet(int examId)
        {
            return SqlHelper.Model<AbilitiesExamSet>("SELECT * FROM AbilitiesExamSet WHERE ExamID=@ExamID", SqlHelper.P("@ExamID", examId));
        }

        /// <summary>
        /// 同名能力考试数
        /// </summary>
        public int SelectEnableExam(string examName)
        {
            return SqlHelper.Count("SELECT COUNT(*) FROM AbilitiesExamSet WHERE ExamName=@ExamName", SqlHelper.P("@ExamName", examName));
        }

        /// <summary>
        /// 能力考试已存的统一试题，列同 GetSameQuestionDS
        /// </summary>
        public DataSet SelectSameQuestionDS(int examId)
        {
            // The INNER JOIN drops entries whose question is gone from ExamQuestion, while the
            // LEFT JOIN keeps questions whose course is disabled or deleted, with a null Name.
            return SqlHelper.Query("ExamQuestion", "SELECT c.Name, a.Type, a.Difficulty, a.ThemaID, a.CourseID, a.Question FROM SameQuestion s"
                + " INNER JOIN ExamQuestion a ON a.ThemaID=s.ThemaID LEFT JOIN Course c ON c.CourseID=a.CourseID AND c.State=1 AND c.Deleted=0"
                + " WHERE s.ExamNameID=@ExamID AND s.Type=3 ORDER BY s.ID", SqlHelper.P("@ExamID", examId));
        }

        /// <summary>
        /// 保存考试（mark.ExamID、mark.Type 为考试类别）的各题型每题分数，替换已有的
        /// </summary>
        public void AddMarkSet(ExamQuestionMark mark)
        {
            // Deleting before inserting keeps at most one mark row per exam and category, as long
            // as every write goes through here.
            DeleteSameMarkSet(mark.ExamID, mark.Type);
            SqlHelper.Execute("INSERT INTO ExamQuestionMark (ExamID, Type, Radio, `Check`, Options, Answer, Cloze, LastWriteTime)"
                + " VALUES (@ExamID, @Type, @Radio, @Check, @Options, @Answer, @Cloze, @LastWriteTime)", MarkParameters(mark));
        }

        /// <summary>
        /// 删除考试的各题型每题分数
        /// </summary>
        public void DeleteSameMarkSet(int examId, int type)
        {
            SqlHelper.Execute("DELETE FROM ExamQuestionMark WHERE ExamID=@ExamID AND Type=@Type", SqlHelper.P("@ExamID", examId), SqlHelper.P("@Type", type));
        }

        /// <summary>
        /// 新增一道统一试题
        /// </summary>
        public void AddSameQuestion(SameQuestion model)
        {
            SqlHelper.Execute("INSERT INTO SameQuestion (ExamNameID, CourseID, ThemaID, Type) VALUES (@ExamNameID, @CourseID, @ThemaID, @Type)",
                SqlHelper.P("@ExamNameID", model.ExamNameID), SqlHelper.P("@CourseID", model.CourseID), SqlHelper.P("@ThemaID", model.ThemaID), SqlHelper.P("@Type", model.Type));
        }

        /// <summary>
        /// 删除考试（type 为考试类别）的统一试题
        /// </summary>
        public void DeleteSameQuestion(int examId, int type)
        {
            // AddAbilitiesExamSet calls this with examId 0 to clear the rows held under exam 0.
            SqlHelper.Execute("DELETE FROM SameQuestion WHERE ExamNameID=@ExamID AND Type=@Type", SqlHelper.P("@ExamID", examId), SqlHelper.P("@Type", type));
        }

        /// <summary>
        /// 考试（type 为考试类别）已存的统一试题数
        /// </summary>
        public int FindOneTypeQuestion(int examId, int type)
        {
            return SqlHelper.Count("SELECT COUNT(*) FROM SameQuestion WHERE ExamNameID=@ExamID AND Type=@Type", SqlHelper.P("@ExamID", examId), SqlHelper.P("@Type", type));
        }

        /// <summary>
        /// 考试（type 为考试类别）已存的统一试题按题型 1..5 的题数：5 行，第 0 列为题数
        /// </summary>
        public DataSet SelectExamGetNumber(int examId, int type)
        {
            // The derived table of types 1 to 5 gives a row for every type even when none is
            // stored. An exam with 3 type-1 and 2 type-4 questions yields counts 3, 0, 0, 2, 0 for
            // types 1 to 5. The count is column 0 because num is selected before Type.
            return SqlHelper.Query("SameQuestion", "SELECT (SELECT COUNT(*) FROM SameQuestion s INNER JOIN ExamQuestion q ON q.ThemaID=s.ThemaID"
                + " WHERE s.ExamNameID=@ExamID AND s.Type=@Type AND q.Type=t.Type) AS num, t.Type"
                + " FROM (SELECT 1 AS Type UNION ALL SELECT 2 UNION ALL SELECT 3 UNION ALL SELECT 4 UNION ALL SELECT 5) t ORDER BY t.Type",
                SqlHelper.P("@ExamID", examId), SqlHelper.P("@Type", type));
        }

        /// <summary>
        /// 试题（表别名 a）及科目名（科目已删除或停用时为空）；strWhere 以 " and ..." 接在最后
        /// </summary>
        public DataSet GetSameQuestionDS(string strWhere)
        {
            // The questions themselves are not filtered on State or Deleted here; only the course
            // join is.
            return SqlHelper.Query("ExamQuestion", "SELECT c.Name, a.Type, a.Difficulty, a.ThemaID, a.CourseID, a.Question FROM ExamQuestion a"
                + " LEFT JOIN Course c ON c.CourseID=a.CourseID AND c.State=1 AND c.Deleted=0 WHERE 1=1" + strWhere);
        }

        /// <summary>
        /// 考试已存的统一试题（ThemaID）
        /// </summary>
        public DataSet GetSameQuestionDSfo(int examId)
        {
            // There is no Type filter, so fixed questions of every category that share this
            // ExamNameID come back together.
            return SqlHelper.Query("SameQuestion", "SELECT ThemaID FROM SameQuestion WHERE ExamNameID=@ExamID ORDER BY ID", SqlHelper.P("@ExamID", examId));
        }

        /// <summary>
        /// PlanExamSet 的可写列（ExamID、State 除外）
        /// </summary>
        private const string PlanColumns = "ExamName, ExamType, ExamTime, PassMark, IsCanRetry, ReExam, SetType, SetMarkType, ShowAnswer, Exercise,"
            + " RadioButtons, CheckBoxs, Opinions, Answer, Cloze";

        /// <summary>
        /// 新增计划考试设置，返回新的 ExamID
        /// </summary>
        public int AddPlanExamSet(PlanExamSet model)
        {
            // State is not in PlanColumns, so the insert leaves it to the table; StopPlanExam is
            // the method here that changes it.
            return SqlHelper.Insert(InsertSql("PlanExamSet", PlanColumns), ModelParameters(model, PlanColumns));
        }

        /// <summary>
        /// 修改计划考试设置
        /// </summary>
        public void UpdatePlanExamSet(PlanExamSet model)
        {
            // Editing a plan exam never touches State, for the same reason.
            SqlHelper.Execute("UPDATE PlanExamSet SET " + SetSql(PlanColumns) + ", LastWriteTime=NOW() WHERE ExamID=@ExamID", ModelParameters(model, PlanColumns));
        }

        /// <summary>
        /// 计划考试设置，没有则为 null
        /// </summary>
        public PlanExamSet GetPlanExamSet(int examId)
        {
            return SqlHelper.Model<PlanExamSet>("SELECT * FROM PlanExamSet WHERE ExamID=@ExamID", SqlHelper.P("@ExamID", examId));
        }

        /// <summary>
        /// 同名计划考试数
        /// </summary>
        public int SelectPlanExam(string examName)
        {
            return SqlHelper.Count("SELECT COUNT(*) FROM PlanExamSet WHERE ExamName=@ExamName", SqlHelper.P("@ExamName", examName));
        }

        /// <summary>
        /// 启用（1）或停用（0）计划考试
        /// </summary>
        public void StopPlanExam(int examId, int state)
        {
            SqlHelper.Execute("UPDATE PlanExamSet SET State=@State WHERE ExamID=@ExamID", SqlHelper.P("@State", state), SqlHelper.P("@ExamID", examId));
        }

        /// <summary>
        /// 新增计划考试的一个科目的题量
        /// </summary>
        public void AddPlanExamJoinTable(PlanExamJoinTable model)
        {
            // This uses the same JoinColumns as the stand-alone join table, so PlanExamJoinTable
            // needs those columns and PlanExamJoinTable the model needs the matching property
            // names.
            SqlHelper.Execute(InsertSql("PlanExamJoinTable", JoinColumns), ModelParameters(model, JoinColumns));
        }

        /// <summary>
        /// 修改计划考试某科目（ExamNameID、CourseID）的题量
        /// </summary>
        public void UpdatePlanExamJoinTable(PlanExamJoinTable model)
        {
            // The row is found by exam and course, as in UpdateAloneExamJoinTable.
            SqlHelper.Execute("UPDATE PlanExamJoinTable SET " + SetSql(JoinColumns) + " WHERE ExamNameID=@ExamNameID AND CourseID=@CourseID",
                ModelParameters(model, JoinColumns));
        }

        /// <summary>
        /// 删除计划考试的一个科目题量行
        /// </summary>
        public void DeletePlanExamJoinTable(int id)
        {
            SqlHelper.Execute("DELETE FROM PlanExamJoinTable WHERE ID=@ID", SqlHelper.P("@ID", id));
        }

        /// <summary>
        /// 计划考试某科目的题量，没有则为 null
        /// </summary>
        public PlanExamJoinTable GetPlanExamJoinTable(int courseId, int examId)
        {
            return SqlHelper.Model<PlanExamJoinTable>("SELECT * FROM PlanExamJoinTable WHERE CourseID=@CourseID AND ExamNameID=@ExamID",
                SqlHelper.P("@CourseID", courseId), SqlHelper.P("@ExamID", examId));
        }

        /// <summary>
        /// 计划考试中某科目的题量行数
        /// </summary>
        public int SelectPlanExamSetNum(int courseId, int examId)
        {
            return SqlHelper.Count("SELECT COUNT(*) FROM PlanExamJoinTable WHERE CourseID=@CourseID AND ExamNameID=@ExamID",
                SqlHelper.P("@CourseID", courseId), SqlHelper.P("@ExamID", examId));
        }

        /// <summary>
        /// 计划考试设置的各题型总数
        /// </summary>
        public DataSet SelectExamSetNum(int examId)
        {
            return SqlHelper.Query("PlanExamSet", "SELECT RadioButtons, CheckBoxs, Opinions, Answer, Cloze FROM PlanExamSet WHERE ExamID=@ExamID",
                SqlHelper.P("@ExamID", examId));
        }

        /// <summary>
        /// 计划考试各科目已设的各题型题数之和（没有科目时为空）
        /// </summary>
        public DataSet SelectExamSetNumber(int examId)
        {
            // This returns one row even when the exam has no course rows, with every SUM null in
            // that case.
            return SqlHelper.Query("PlanExamJoinTable", "SELECT SUM(RadioButtons) AS radiobuttons, SUM(CheckBoxs) AS checkboxs, SUM(Opinions) AS opinions,"
                + " SUM(Answer) AS Answer, SUM(Cloze) AS Cloze FROM PlanExamJoinTable WHERE ExamNameID=@ExamID", SqlHelper.P("@ExamID", examId));
        }

        /// <summary>
        /// 计划考试的科目题量行及科目名（科目已删除时 Name 为空）
        /// </summary>
        public DataSet SelectExamCourse(int examId)
        {
            return SqlHelper.Query("PlanExamJoinTable", "SELECT c.Name, a.* FROM PlanExamJoinTable a"
                + " LEFT JOIN Course c ON c.CourseID=a.CourseID AND c.Deleted=0 WHERE a.ExamNameID=@ExamID ORDER BY a.ID", SqlHelper.P("@ExamID", examId));
        }

        /// <summary>
        /// 计划考试的科目题量行，strWhere 为条件本身（如 "ExamNameID=5"）
        /// </summary>
        public DataSet GetPlanExemSetDS(string strWhere)
        {
            string sql = "SELECT * FROM PlanExamJoinTable";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("PlanExamJoinTable", sql + " ORDER BY ID");
        }

        /// <summary>
        /// 课程考试（ExamID、ExamName 为课程名）
        /// </summary>
        public DataSet GetElectiveExam()
        {
            // The empty filter returns every course exam, newest first.
            return GetElectiveExemSetDataSet("");
        }

        /// <summary>
        /// 课程考试设置及课程名（ExamName），strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetElectiveExemSetDataSet(string strWhere)
        {
            // Aliasing the course name as ExamName gives this result an ExamName column like the
            // other exam lists. strWhere can use the aliases s and c. The INNER JOIN leaves out
            // settings whose course is missing.
            string sql = "SELECT s.*, c.Name AS ExamName FROM ExemOptionsSetting s INNER JOIN Course c ON c.CourseID=s.CourseID";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("ExemOptionsSetting", sql + " ORDER BY s.ExamID DESC");
        }

        /// <summary>
        /// 能力考试（ExamID、ExamName）
        /// </summary>
        public DataSet GetEnableExem()
        {
            // The empty filter returns every ability exam, newest first.
            return GetEnableExemSetDS("");
        }

        /// <summary>
        /// 能力考试设置，strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetEnableExemSetDS(string strWhere)
        {
            string sql = "SELECT * FROM AbilitiesExamSet";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("AbilitiesExamSet", sql + " ORDER BY ExamID DESC");
        }

        /// <summary>
        /// 计划考试（ExamID、ExamName）
        /// </summary>
        public DataSet GetPlanExem()
        {
            // The empty filter returns every plan exam, newest first.
            return GetPlanExamSetDS("");
        }

        /// <summary>
        /// 计划考试设置，strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetPlanExamSetDS(string strWhere)
        {
            string sql = "SELECT * FROM PlanExamSet";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("PlanExamSet", sql + " ORDER BY ExamID DESC");
        }

        /// <summary>
        /// 单独考试（ExamID、ExamName）
        /// </summary>
        public DataSet GetAloneExem()
        {
            // GetAloneExemSetDataSet appends no ORDER BY, so unlike the other three lists this
            // order is not fixed.
            return GetAloneExemSetDataSet("");
        }

        /// <summary>
        /// 某考试（type 为考试类别）已交卷的答卷：UserId、ExamID、ExamTime、ExamMark、state（1 已阅）；
        /// date 为 yyyy-MM-dd 时只取当天开考的，空则全部；未阅的在前
        /// </summary>
        public DataSet GetAbleExemUser(int examId, int type, string date)
        {
            // @d='' turns the date filter off. Otherwise DATE(ExamTime) is compared with a
            // yyyy-MM-dd string, so only the day counts. ORDER BY state puts unmarked papers (0)
            // before marked ones (1), each group latest first.
            return SqlHelper.Query("UserExamMark", "SELECT UserID AS UserId, ExamID, ExamTime, ExamMark, state FROM UserExamMark"
                + " WHERE ExamID=@e AND Type=@t AND ExamMark>=0 AND (@d='' OR DATE(ExamTime)=@d) ORDER BY state, ExamTime DESC, ID DESC",
                SqlHelper.P("@e", examId), SqlHelper.P("@t", type), SqlHelper.P("@d", date));
        }

        /// <summary>
        /// 某考试尚未阅卷（state=0）的已交卷考生（Userid），先交的在前
        /// </summary>
        public DataSet GetAbleExemUser(int examId, int type)
        {
            // The column is aliased Userid, spelled differently from the UserId of the overload
            // above. The earliest submissions come first, with ID breaking ties.
            return SqlHelper.Query("UserExamMark", "SELECT UserID AS Userid FROM UserExamMark WHERE ExamID=@e AND Type=@t AND ExamMark>=0 AND state=0 ORDER BY ExamTime, ID",
                SqlHelper.P("@e", examId), SqlHelper.P("@t", type));
        }
    }
}
