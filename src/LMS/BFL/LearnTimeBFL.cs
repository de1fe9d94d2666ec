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
    }
}
