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
            return SqlHelper.Insert("INSERT INTO HomeWorkSet (HomeWorkName, Mark, SetMarkType, RadioButtons, CheckBoxs, Opinions, Answer)"
                + " VALUES (@HomeWorkName, @Mark, @SetMarkType, @RadioButtons, @CheckBoxs, @Opinions, @Answer)", SetParameters(model));
        }

        /// <summary>
        /// 修改作业设置
        /// </summary>
        public void UpdateHomeWorkSet(HomeWorkSet model)
        {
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
            SqlHelper.Execute("INSERT INTO HomeWorkSetJoinTable (" + JoinColumns + ") VALUES (@" + JoinColumns.Replace(" ", "").Replace(",", ", @") + ")",
                JoinParameters(model));
        }

        /// <summary>
        /// 修改作业某科目（HomeWorkID、CourseID）的题量
        /// </summary>
        public void UpdateHomeWorkSetJoinTable(HomeWorkSetJoinTable model)
        {
            string set = "";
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
            return SqlHelper.Query("HomeWorkSetJoinTable", "SELECT SUM(RadioButtons) AS radiobuttons, SUM(CheckBoxs) AS checkboxs, SUM(Opinions) AS opinions,"
                + " SUM(Answer) AS Answer FROM HomeWorkSetJoinTable WHERE HomeWorkID=@id", SqlHelper.P("@id", homeWorkId));
        }

        /// <summary>
        /// 作业的科目题量行及科目名（科目已删除时 Name 为空）
        /// </summary>
        public DataSet SelectExamCourse(int homeWorkId)
        {
            return SqlHelper.Query("HomeWorkSetJoinTable", "SELECT c.Name, a.* FROM HomeWorkSetJoinTable a"
                + " LEFT JOIN Course c ON c.CourseID=a.CourseID AND c.Deleted=0 WHERE a.HomeWorkID=@id ORDER BY a.ID", SqlHelper.P("@id", homeWorkId));
        }

        /// <summary>
        /// 作业的科目题量行，strWhere 为条件本身（如 "HomeWorkID=5"）
        /// </summary>
        public DataSet GetPlanExemSetDS(string strWhere)
        {
            string sql = "SELECT * FROM HomeWorkSetJoinTable";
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
            DeleteHomeWorkMarkSet(mark.ID);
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
            return SqlHelper.Query("SameHomeWorkQuestion", "SELECT (SELECT COUNT(*) FROM SameHomeWorkQuestion s INNER JOIN ExamQuestion q ON q.ThemaID=s.ThemaID"
                + " WHERE s.HomeWorkID=@id AND q.Type=t.Type) AS num, t.Type"
                + " FROM (SELECT 1 AS Type UNION ALL SELECT 2 UNION ALL SELECT 3 UNION ALL SELECT 4) t ORDER BY t.Type", SqlHelper.P("@id", homeWorkId));
        }
    }
}
