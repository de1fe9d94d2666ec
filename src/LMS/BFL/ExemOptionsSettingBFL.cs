using System.Collections.Generic;
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 考试设置：课程考试（ExemOptionsSetting，类别 1）、计划考试（PlanExamSet，类别 2）、
    /// 独立考试（AloneExamSet，类别 4）
    /// </summary>
    public class ExemOptionsSettingBFL
    {
        public static readonly ExemOptionsSettingBFL Instance = new ExemOptionsSettingBFL();

        /// <summary>
        /// 课程考试设置列表，strWhere 以 " and ..." 接在条件后
        /// </summary>
        public IList<ExemOptionsSetting> GetExemOptionsSettingList(string strWhere)
        {
            return SqlHelper.List<ExemOptionsSetting>("SELECT * FROM ExemOptionsSetting WHERE 1=1" + strWhere);
        }

        /// <summary>
        /// 课程考试设置，strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetExemOptionsSettingDS(string strWhere)
        {
            string sql = "SELECT * FROM ExemOptionsSetting";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("ExemOptionsSetting", sql);
        }

        /// <summary>
        /// 独立考试设置，strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetAloneExemSetDataSet(string strWhere)
        {
            string sql = "SELECT * FROM AloneExamSet";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("AloneExamSet", sql);
        }

        /// <summary>
        /// 需要阅卷的课程考试答卷数
        /// </summary>
        public int GetElectiveExamNeedCheckNum()
        {
            return NeedCheckNum("ExemOptionsSetting", 1);
        }

        /// <summary>
        /// 需要阅卷的计划考试答卷数
        /// </summary>
        public int GetPlanExamNeedCheckNum()
        {
            return NeedCheckNum("PlanExamSet", 2);
        }

        /// <summary>
        /// 需要阅卷的独立考试答卷数
        /// </summary>
        public int GetAloneExamNeedCheckNum()
        {
            return NeedCheckNum("AloneExamSet", 4);
        }

        /// <summary>
        /// 已交卷（ExamMark>=0）、未阅卷（state=0）且考试设置有问答题的成绩数
        /// </summary>
        private int NeedCheckNum(string setTable, int type)
        {
            return SqlHelper.Count("SELECT COUNT(*) FROM UserExamMark m INNER JOIN " + setTable + " s ON s.ExamID=m.ExamID"
                + " WHERE m.Type=@Type AND m.ExamMark>=0 AND m.state=0 AND s.Answer>0",
                SqlHelper.P("@Type", type));
        }
    }
}
