/*
 * Keeps learning minutes in LearnTime, where statements match rows on UserID, Module, ModuleID and
 * CourseID. A caller checks HasRecord, then calls either AddLearnTime or UpdateLearnTime; all
 * three bind the same parameter set from Parameters. The remaining methods are reports: time per
 * license against a course's standard Minutes, rankings overall and for the last month, monthly
 * totals for a set of users, and a user's total in whole hours.
 */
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
            // strWhere follows "WHERE 1=1", so it must begin with " and".
            return SqlHelper.List<LearnTime>("SELECT * FROM LearnTime WHERE 1=1" + strWhere);
        }

        /// <summary>
        /// 该用户在该模块下是否已有这门课的学习时间
        /// </summary>
        public bool HasRecord(LearnTime model)
        {
            // True when any row matches all four key columns.
            return SqlHelper.Count("SELECT COUNT(*) FROM LearnTime WHERE UserID=@UserID AND Module=@Module AND ModuleID=@ModuleID AND CourseID=@CourseID",
                Parameters(model)) > 0;
        }

        /// <summary>
        /// 在已有的记录上加上 TotalTime 分钟
        /// </summary>
        public void UpdateLearnTime(LearnTime model)
        {
            // Minutes are added, not replaced: a row at 30 with model TotalTime 15 becomes 45, and
            // a null TotalTime adds 0. If no row matches, nothing changes, which is why HasRecord
            // picks this or AddLearnTime.
            SqlHelper.Execute("UPDATE LearnTime SET TotalTime=TotalTime+@TotalTime, LastWriteTime=@LastWriteTime"
                + " WHERE UserID=@UserID AND Module=@Module AND ModuleID=@ModuleID AND CourseID=@CourseID", Parameters(model));
        }

        /// <summary>
        /// 用户在要求该能力的执照下（Module 2，ModuleID 为执照 ID）学这门课的时间：totaltime（分钟）、Standardtime（课程学时 Minutes）；没学过则无行
        /// </summary>
        public System.Data.DataSet GetLearnTimeDataSet(string userId, int abilityId, int courseId)
        {
            // Time under every license that requires abilityId is summed. For example, 40 minutes
            // under license A plus 20 under license B gives totaltime 60. The inner join and
            // grouping yield no row when nothing was learned.
            return SqlHelper.Query("LearnTime", "SELECT SUM(t.TotalTime) AS totaltime, c.Minutes AS Standardtime FROM LearnTime t INNER JOIN Course c ON c.CourseID=t.CourseID"
                + " WHERE t.UserID=@u AND t.CourseID=@c AND t.Module=2 AND t.ModuleID IN (SELECT LicenseID FROM LicenseAbility WHERE AbilityID=@a)"
                + " GROUP BY c.CourseID, c.Minutes", SqlHelper.P("@u", userId), SqlHelper.P("@c", courseId), SqlHelper.P("@a", abilityId));
        }

        public void AddLearnTime(LearnTime model)
        {
            SqlHelper.Execute("INSERT INTO LearnTime (UserID, Module, ModuleID, CourseID, TotalTime, LastWriteTime)"
                + " VALUES (@UserID, @Module, @ModuleID, @CourseID, @TotalTime, @LastWriteTime)", Parameters(model));
        }

        /// <summary>
        /// Shared by HasRecord, UpdateLearnTime and AddLearnTime. A null TotalTime becomes 0 and a
        /// null LastWriteTime becomes the application's current time.
        /// </summary>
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
                // For " top 5 ", trimming gives "top 5" and Substring(3) gives " 5", which
                // int.Parse accepts, producing " LIMIT 5". Text that does not follow that shape
                // throws.
                limit = " LIMIT " + int.Parse(top.Trim().Substring(3));
            }
            return SqlHelper.Query("LearnTime", "SELECT UserID, SUM(TotalTime) AS TotalTime FROM LearnTime GROUP BY UserID ORDER BY SUM(TotalTime) DESC" + limit);
        }

        /// <summary>
        /// 近一个月的学习时间排名（该月内写过的学习记录）：UserID, TotalTime（分钟），多的在前；top 同 GetTotalLearnTimeDS
        /// </summary>
        public System.Data.DataSet GetRecrentLearnTimeDS(string top)
        {
            string limit = "";
            if (top.Trim() != "")
            {
                limit = " LIMIT " + int.Parse(top.Trim().Substring(3));
            }
            // A row counts when its LastWriteTime is within the past month. Its whole accumulated
            // TotalTime counts, not only minutes added in that window.
            return SqlHelper.Query("LearnTime", "SELECT UserID, SUM(TotalTime) AS TotalTime FROM LearnTime WHERE LastWriteTime>=DATE_SUB(NOW(), INTERVAL 1 MONTH)"
                + " GROUP BY UserID ORDER BY SUM(TotalTime) DESC" + limit);
        }

        /// <summary>
        /// 某年各月这些用户的学习时间：yue（月份）, sumtime（分钟）；userIds 为 'id1','id2' 形式
        /// </summary>
        public System.Data.DataTable GetOrgStudyMonth(string year, string userIds)
        {
            // userIds goes into IN (...) as given, already quoted. Months with no records are
            // absent, not zero.
            return SqlHelper.Query("LearnTime", "SELECT MONTH(LastWriteTime) AS yue, SUM(TotalTime) AS sumtime FROM LearnTime WHERE YEAR(LastWriteTime)=@y AND UserID IN (" + userIds + ")"
                + " GROUP BY MONTH(LastWriteTime) ORDER BY yue", SqlHelper.P("@y", year)).Tables[0];
        }

        /// <summary>
        /// 某年某月有学习时间的这些用户，每人一行：UserID, sumtime（分钟）
        /// </summary>
        public System.Data.DataTable GetOrgStudyMonthUser(string year, string month, string userIds)
        {
            // Same filter narrowed to one month; users with no time that month are absent.
            return SqlHelper.Query("LearnTime", "SELECT UserID, SUM(TotalTime) AS sumtime FROM LearnTime WHERE YEAR(LastWriteTime)=@y AND MONTH(LastWriteTime)=@m AND UserID IN (" + userIds + ")"
                + " GROUP BY UserID", SqlHelper.P("@y", year), SqlHelper.P("@m", month)).Tables[0];
        }
    

        /// <summary>
        /// 用户学习总时数（小时，分钟数除以 60 取整）
        /// </summary>
        public int TimeStatistics(string userId)
        {
            // DIV 60 truncates, so 119 minutes gives 1. A user with no rows gets 0 through IFNULL.
            return SqlHelper.Count("SELECT CAST(IFNULL(SUM(TotalTime), 0) DIV 60 AS SIGNED) FROM LearnTime WHERE UserID=@u", SqlHelper.P("@u", userId));
        }
    }
}
