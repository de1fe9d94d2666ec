using System.Collections.Generic;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 学习时间
    /// </summary>
    public class LearnTimeBFL
    {
        public static readonly LearnTimeBFL Instance = new LearnTimeBFL();

        /// <summary>
        /// strWhere 以 " and ..." 接在条件后
        /// </summary>
        public IList<LearnTime> GetLearnTimeList(string strWhere)
        {
            return SqlHelper.List<LearnTime>("SELECT * FROM LearnTime WHERE 1=1" + strWhere);
        }

        /// <summary>
        /// 该用户在该模块下是否已有这门课的学习时间
        /// </summary>
        public bool HasRecord(LearnTime model)
        {
            return SqlHelper.Count("SELECT COUNT(*) FROM LearnTime WHERE UserID=@UserID AND Module=@Module AND ModuleID=@ModuleID AND CourseID=@CourseID",
                Parameters(model)) > 0;
        }

        /// <summary>
        /// 在已有的记录上加上 TotalTime 分钟
        /// </summary>
        public void UpdateLearnTime(LearnTime model)
        {
            SqlHelper.Execute("UPDATE LearnTime SET TotalTime=TotalTime+@TotalTime, LastWriteTime=@LastWriteTime"
                + " WHERE UserID=@UserID AND Module=@Module AND ModuleID=@ModuleID AND CourseID=@CourseID", Parameters(model));
        }

        public void AddLearnTime(LearnTime model)
        {
            SqlHelper.Execute("INSERT INTO LearnTime (UserID, Module, ModuleID, CourseID, TotalTime, LastWriteTime)"
                + " VALUES (@UserID, @Module, @ModuleID, @CourseID, @TotalTime, @LastWriteTime)", Parameters(model));
        }

        private static MySqlConnector.MySqlParameter[] Parameters(LearnTime model)
        {
            return new MySqlConnector.MySqlParameter[]
            {
                SqlHelper.P("@UserID", model.UserID), SqlHelper.P("@Module", model.Module), SqlHelper.P("@ModuleID", model.ModuleID),
                SqlHelper.P("@CourseID", model.CourseID), SqlHelper.P("@TotalTime", model.TotalTime ?? 0),
                SqlHelper.P("@LastWriteTime", model.LastWriteTime ?? System.DateTime.Now)
            };
        }

        /// <summary>
        /// 各用户学习总时间（分钟），多的在前：UserID, TotalTime；strWhere 以 " and ..." 接在条件后
        /// </summary>
        public System.Data.DataSet GetLearnTimeDSS(string strWhere)
        {
            return SqlHelper.Query("LearnTime", "SELECT UserID, SUM(TotalTime) AS TotalTime FROM LearnTime WHERE 1=1" + strWhere
                + " GROUP BY UserID ORDER BY SUM(TotalTime) DESC");
        }

        /// <summary>
        /// 学习总时间排名：UserID, TotalTime（分钟），多的在前；top 为 " top 5 " 之类（取前 5 名），空白则全部
        /// </summary>
        public System.Data.DataSet GetTotalLearnTimeDS(string top)
        {
            string limit = "";
            if (top.Trim() != "")
            {
                limit = " LIMIT " + int.Parse(top.Trim().Substring(3));
            }
            return SqlHelper.Query("LearnTime", "SELECT UserID, SUM(TotalTime) AS TotalTime FROM LearnTime GROUP BY UserID ORDER BY SUM(TotalTime) DESC" + limit);
        }
    

        /// <summary>
        /// 用户学习总时数（小时，分钟数除以 60 取整）
        /// </summary>
        public int TimeStatistics(string userId)
        {
            return SqlHelper.Count("SELECT CAST(IFNULL(SUM(TotalTime), 0) DIV 60 AS SIGNED) FROM LearnTime WHERE UserID=@u", SqlHelper.P("@u", userId));
        }
    }
}
