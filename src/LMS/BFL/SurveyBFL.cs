/*
 * Reads, pages, inserts and updates rows of the Survey table, each call opening its own connection
 * through SqlHelper. GetSurveyDS and GetSurveyArray take raw condition text in two different
 * shapes. AddSurvey inserts and then wraps the new id in a DataSet by selecting it back.
 * UpdateState stamps LastWriteTime from the database clock, while UpdateSurvey writes the model's
 * own value.
 */
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 调查问卷
    /// </summary>
    public class SurveyBFL
    {
        /// <summary>
        /// Shared instance; the class has no fields, so calls share no state.
        /// </summary>
        public static readonly SurveyBFL Instance = new SurveyBFL();

        /// <summary>
        /// strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetSurveyDS(string strWhere)
        {
            string sql = "SELECT * FROM Survey";
            // A null strWhere throws at Trim; blank or whitespace-only text returns every row.
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("Survey", sql);
        }

        /// <summary>
        /// 分页列表，strWhere 以 and 开头；total 为总行数，pageCount 为页数
        /// </summary>
        public DataTable GetSurveyArray(string strWhere, int pageSize, int pageIndex, out int total, out int pageCount)
        {
            // strWhere follows WHERE 1=1 with no space, so pass it like " and State=1". Paging is
            // done by SqlHelper.Page: 45 rows at pageSize 10 give pageCount 5, and pageIndex 3
            // skips 20 rows; Tables[1] holds those rows.
            return SqlHelper.Page("Survey", "SELECT *", " FROM Survey WHERE 1=1" + strWhere, " ORDER BY ID DESC", pageSize, pageIndex, out total, out pageCount).Tables[1];
        }

        /// <summary>
        /// 新增调查，返回的 DataSet 第一行第一列为新 ID
        /// </summary>
        public DataSet AddSurvey(Survey model)
        {
            int id = SqlHelper.Insert("INSERT INTO Survey (Theme, Publisher, Published, Maturity, State, LastWriteTime) VALUES (@Theme, @Publisher, @Published, @Maturity, @State, @LastWriteTime)",
                SqlHelper.P("@Theme", model.Theme), SqlHelper.P("@Publisher", model.Publisher), SqlHelper.P("@Published", model.Published),
                SqlHelper.P("@Maturity", model.Maturity), SqlHelper.P("@State", model.State), SqlHelper.P("@LastWriteTime", model.LastWriteTime));
            // Selecting the parameter back gives a one-row DataSet whose first cell is the id.
            return SqlHelper.Query("Survey", "SELECT @id AS ID", SqlHelper.P("@id", id));
        }

        public Survey GetSurvey(int id)
        {
            return SqlHelper.Model<Survey>("SELECT * FROM Survey WHERE ID=@id", SqlHelper.P("@id", id));
        }

        public void UpdateSurvey(Survey model)
        {
            SqlHelper.Execute("UPDATE Survey SET Theme=@Theme, Publisher=@Publisher, Published=@Published, Maturity=@Maturity, State=@State, LastWriteTime=@LastWriteTime WHERE ID=@ID",
                SqlHelper.P("@Theme", model.Theme), SqlHelper.P("@Publisher", model.Publisher), SqlHelper.P("@Published", model.Published),
                SqlHelper.P("@Maturity", model.Maturity), SqlHelper.P("@State", model.State), SqlHelper.P("@LastWriteTime", model.LastWriteTime), SqlHelper.P("@ID", model.ID));
        }

        /// <summary>
        /// 状态：0 停用，1 启用，2 撤销
        /// </summary>
        public void UpdateState(int id, int state)
        {
            SqlHelper.Execute("UPDATE Survey SET State=@state, LastWriteTime=NOW() WHERE ID=@id", SqlHelper.P("@state", state), SqlHelper.P("@id", id));
        }
    }
}
