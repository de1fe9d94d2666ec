using System.Data;
using LMS.DAL;

namespace LMS.BFL
{
    /// <summary>
    /// 不受登录时间限制的用户
    /// </summary>
    public class LoginTimeUserUnLimitBFL
    {
        public static readonly LoginTimeUserUnLimitBFL Instance = new LoginTimeUserUnLimitBFL();

        /// <summary>
        /// strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetLoginTimeUserUnLimitDS(string strWhere)
        {
            string sql = "SELECT * FROM LoginTimeUserUnLimit";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("LoginTimeUserUnLimit", sql);
        }
    }
}
