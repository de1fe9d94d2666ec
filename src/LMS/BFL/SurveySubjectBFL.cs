/*
 * Keeps survey subjects and their option row in step. Reads take raw condition text and return
 * rows in ascending ID order. Question-only subjects are written alone. Choice subjects are
 * inserted, updated and deleted together with their SurveyOption row by sending several SQL
 * statements in one command. The option row links back to its subject through SubjectID.
 */
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 调查问题（选择题的选项在 SurveyOption，一题一行）
    /// </summary>
    public class SurveySubjectBFL
    {
        public static readonly SurveySubjectBFL Instance = new SurveySubjectBFL();

        /// <summary>
        /// strWhere 为条件本身（空则全部），按 ID 排序
        /// </summary>
        public DataSet GetSurveySubjectDS(string strWhere)
        {
            string sql = "SELECT * FROM SurveySubject";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            // ORDER BY goes after the optional WHERE, so rows come out in ascending ID order.
            return SqlHelper.Query("SurveySubject", sql + " ORDER BY ID");
        }

        /// <summary>
        /// 分页列表，strWhere 以 and 开头；total 为总行数，pageCount 为页数
        /// </summary>
        public DataTable GetSubjectArray(string strWhere, int pageSize, int pageIndex, out int total, out int pageCount)
        {
            // Unlike the Survey list, a space follows 1=1, but strWhere still has to start with
            // and; pages run in ascending ID order.
            return SqlHelper.Page("SurveySubject", "SELECT *", " FROM SurveySubject WHERE 1=1 " + strWhere, " ORDER BY ID", pageSize, pageIndex, out total, out pageCount).Tables[1];
        }

        /// <summary>
        /// 问答题：只有问题，没有选项
        /// </summary>
        public void AddSurveySubject(SurveySubject model)
        {
            SqlHelper.Execute("INSERT INTO SurveySubject (SurveyID, Questions, InvestigationTypes, LastWriteTime) VALUES (@SurveyID, @Questions, @InvestigationTypes, @LastWriteTime)",
                SqlHelper.P("@SurveyID", model.SurveyID), SqlHelper.P("@Questions", model.Questions),
                SqlHelper.P("@InvestigationTypes", model.InvestigationTypes), SqlHelper.P("@LastWriteTime", model.LastWriteTime));
        }

        /// <summary>
        /// 选择题：问题及其选项，在一个事务里
        /// </summary>
        public void AddSurveyZO(SurveySubject model, SurveyOption omodel)
        {
            // LAST_INSERT_ID() returns the id made by the SurveySubject insert on this same
            // connection, so the option row points at the new subject only while that insert comes
            // first. Both rows carry LastWriteTime, hence the separate @OLastWriteTime.
            SqlHelper.Execute("START TRANSACTION;"
                + " INSERT INTO SurveySubject (SurveyID, Questions, InvestigationTypes, LastWriteTime) VALUES (@SurveyID, @Questions, @InvestigationTypes, @LastWriteTime);"
                + " INSERT INTO SurveyOption (SubjectID, Contents, times, LastWriteTime) VALUES (LAST_INSERT_ID(), @Contents, @times, @OLastWriteTime);"
                + " COMMIT;",
                SqlHelper.P("@SurveyID", model.SurveyID), SqlHelper.P("@Questions", model.Questions),
                SqlHelper.P("@InvestigationTypes", model.InvestigationTypes), SqlHelper.P("@LastWriteTime", model.LastWriteTime),
                SqlHelper.P("@Contents", omodel.Contents), SqlHelper.P("@times", omodel.times), SqlHelper.P("@OLastWriteTime", omodel.LastWriteTime));
        }

        /// <summary>
        /// 修改问题，并写入其选项（没有选项行时新增）
        /// </summary>
        public void UpdateSurveyZO(SurveySubject model, SurveyOption omodel)
        {
            // The option insert turns into an update only when it collides with a unique key;
            // model.ID and omodel.SubjectID are bound separately, so the caller sets both to the
            // same subject.
            SqlHelper.Execute("START TRANSACTION;"
                + " UPDATE SurveySubject SET SurveyID=@SurveyID, Questions=@Questions, InvestigationTypes=@InvestigationTypes, LastWriteTime=@LastWriteTime WHERE ID=@ID;"
                + " INSERT INTO SurveyOption (SubjectID, Contents, times, LastWriteTime) VALUES (@SubjectID, @Contents, @times, @OLastWriteTime)"
                + " ON DUPLICATE KEY UPDATE Contents=@Contents, times=@times, LastWriteTime=@OLastWriteTime;"
                + " COMMIT;",
                SqlHelper.P("@ID", model.ID), SqlHelper.P("@SurveyID", model.SurveyID), SqlHelper.P("@Questions", model.Questions),
                SqlHelper.P("@InvestigationTypes", model.InvestigationTypes), SqlHelper.P("@LastWriteTime", model.LastWriteTime),
                SqlHelper.P("@SubjectID", omodel.SubjectID), SqlHelper.P("@Contents", omodel.Contents), SqlHelper.P("@times", omodel.times),
                SqlHelper.P("@OLastWriteTime", omodel.LastWriteTime));
        }

        /// <summary>
        /// 删除问题及其选项
        /// </summary>
        public void DeleteSurveyZO(int id)
        {
            // Options are deleted first, then the subject, both keyed by the same @id; no
            // transaction wraps the pair.
            SqlHelper.Execute("DELETE FROM SurveyOption WHERE SubjectID=@id; DELETE FROM SurveySubject WHERE ID=@id", SqlHelper.P("@id", id));
        }
    }
}
