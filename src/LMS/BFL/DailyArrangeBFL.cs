/*
 * Stores users' schedule reminders in DailyArrange through one shared instance. Add and update
 * bind their values from the same Params helper, so both statements use identical parameter names.
 * The list query orders by start time, with ID breaking ties.
 */
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 个人日程提醒
    /// </summary>
    public class DailyArrangeBFL
    {
        public static readonly DailyArrangeBFL Instance = new DailyArrangeBFL();

        /// <summary>
        /// strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetDailyArrangeDS(string strWhere)
        {
            string sql = "SELECT * FROM DailyArrange";
            // Because of Trim, a whitespace-only strWhere also returns every row; a null strWhere
            // throws on the Trim call.
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            // Ordering by ID after StartTime keeps the order stable when two reminders start at
            // the same time.
            return SqlHelper.Query("DailyArrange", sql + " ORDER BY StartTime, ID");
        }

        public DailyArrange GetDailyArrange(int id)
        {
            return SqlHelper.Model<DailyArrange>("SELECT * FROM DailyArrange WHERE ID=@id", SqlHelper.P("@id", id));
        }

        public void AddDailyArrange(DailyArrange model)
        {
            // ID is not in the column list, so the @ID value that Params also supplies has no
            // placeholder in this statement.
            SqlHelper.Execute("INSERT INTO DailyArrange (UserID, Type, Title, Detail, StartTime, EndTime, IsSustain, IsEnd, AheadRemindTime, LastWriteTime)"
                + " VALUES (@UserID, @Type, @Title, @Detail, @StartTime, @EndTime, @IsSustain, @IsEnd, @AheadRemindTime, @LastWriteTime)", Params(model));
        }

        /// <summary>
        /// 按 ID 修改
        /// </summary>
        public void UpDeDailyArrange(DailyArrange model)
        {
            // Every column is overwritten from the model, so any field left at its default on the
            // model replaces the stored value.
            SqlHelper.Execute("UPDATE DailyArrange SET UserID=@UserID, Type=@Type, Title=@Title, Detail=@Detail, StartTime=@StartTime, EndTime=@EndTime,"
                + " IsSustain=@IsSustain, IsEnd=@IsEnd, AheadRemindTime=@AheadRemindTime, LastWriteTime=@LastWriteTime WHERE ID=@ID", Params(model));
        }

        public void DeleteDailyArrange(int id)
        {
            SqlHelper.Execute("DELETE FROM DailyArrange WHERE ID=@id", SqlHelper.P("@id", id));
        }

        private static MySqlConnector.MySqlParameter[] Params(DailyArrange m)
        {
            return new[] { SqlHelper.P("@ID", m.ID), SqlHelper.P("@UserID", m.UserID), SqlHelper.P("@Type", m.Type), SqlHelper.P("@Title", m.Title),
                SqlHelper.P("@Detail", m.Detail), SqlHelper.P("@StartTime", m.StartTime), SqlHelper.P("@EndTime", m.EndTime),
                SqlHelper.P("@IsSustain", m.IsSustain), SqlHelper.P("@IsEnd", m.IsEnd), SqlHelper.P("@AheadRemindTime", m.AheadRemindTime),
                SqlHelper.P("@LastWriteTime", m.LastWriteTime) };
        }
    }
}
