/*
 * Tells whether a moment falls inside a no-login window configured for a weekday.
 */
using System;
using System.Data;
using LMS.DAL;

namespace LMS.BFL
{
    /// <summary>
    /// 登录时间限制
    /// </summary>
    public class LoginTimeLimitBFL
    {
        public static readonly LoginTimeLimitBFL Instance = new LoginTimeLimitBFL();

        /// <summary>
        /// 包含该时刻的禁止登录时段（weekDay 1 周一 .. 7 周日）；有行即禁止登录
        /// </summary>
        public DataSet SelectLoginTimeLimit(int weekDay, DateTime time)
        {
            // Only the time of day is compared, and both bounds are inclusive.
            return SqlHelper.Query("LoginTimeLimit",
                "SELECT * FROM LoginTimeLimit WHERE WeekDay=@WeekDay AND StartTime<=@Time AND EndTime>=@Time",
                SqlHelper.P("@WeekDay", weekDay), SqlHelper.P("@Time", time.TimeOfDay));
        }
    }
}
