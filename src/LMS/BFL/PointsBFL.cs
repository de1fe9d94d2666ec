/*
 * Stores each award of points as its own row in Points and ranks users by the sum of their rows,
 * highest first.
 */
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 积分：每次所得一行，总积分为各行之和
    /// </summary>
    public class PointsBFL
    {
        public static readonly PointsBFL Instance = new PointsBFL();

        public void AddPoints(Points model)
        {
            SqlHelper.Execute("INSERT INTO Points (UserID, UserName, Point) VALUES (@uid, @uname, @point)",
                SqlHelper.P("@uid", model.UserID), SqlHelper.P("@uname", model.UserName), SqlHelper.P("@point", model.Point));
        }

        /// <summary>
        /// 总积分排名：UserID, Point，多的在前；top 为 " top 5 " 之类（取前 5 名），空白则全部
        /// </summary>
        public System.Data.DataSet GetTop5Points(string top)
        {
            string limit = "";
            // After trimming, the first three characters are skipped and the rest parsed: "top 5"
            // gives " 5", which int.Parse reads as 5, so the query ends " LIMIT 5"; text too short
            // or not numeric there throws, and a null top throws on Trim.
            if (top.Trim() != "")
            {
                limit = " LIMIT " + int.Parse(top.Trim().Substring(3));
            }
            return SqlHelper.Query("Points", "SELECT UserID, SUM(Point) AS Point FROM Points GROUP BY UserID ORDER BY SUM(Point) DESC" + limit);
        }
    }
}
