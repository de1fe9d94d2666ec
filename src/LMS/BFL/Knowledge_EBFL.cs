using System.Collections.Generic;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 企业知识
    /// </summary>
    public class Knowledge_EBFL
    {
        public static readonly Knowledge_EBFL Instance = new Knowledge_EBFL();

        /// <summary>
        /// 知识列表：表别名 k，strWhere 以 " and ..." 接在条件后
        /// </summary>
        public IList<Knowledge_E> GetKnowledge_EList(string strWhere)
        {
            return SqlHelper.List<Knowledge_E>("SELECT k.* FROM Knowledge_E k WHERE 1=1" + strWhere);
        }
    }
}
