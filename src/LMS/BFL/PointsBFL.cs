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
    }
}
