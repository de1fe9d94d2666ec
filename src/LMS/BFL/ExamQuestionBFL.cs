using System.Collections.Generic;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 题库
    /// </summary>
    public class ExamQuestionBFL
    {
        public static readonly ExamQuestionBFL Instance = new ExamQuestionBFL();

        /// <summary>
        /// 试题列表：表别名 a，strWhere 以 " and ..." 接在最后（可带 order by）
        /// </summary>
        public IList<ExamQuestion> GetExamQuestionList(string strWhere)
        {
            return SqlHelper.List<ExamQuestion>("SELECT a.* FROM ExamQuestion a WHERE 1=1" + strWhere);
        }
    }
}
