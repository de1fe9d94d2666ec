/*
 * Manages questions in Questions, each read together with its category name from KnowledgeClass_E
 * through the ListSql derived table aliased q. Id lists and paging go through
 * Knowledge_EBFL.IdList and Knowledge_EBFL.PageList, while GetAnsweredQuestions computes its own
 * counts and page. Deleting questions also removes their Answers and QuestionAddition rows before
 * the questions themselves. The IsEnd and IsTransfer flags and the click count are each changed by
 * their own single UPDATE.
 */
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 问题
    /// </summary>
    public class QuestionsBFL
    {
        public static readonly QuestionsBFL Instance = new QuestionsBFL();

        /// <summary>
        /// 问题连同类别名称，表别名 q
        /// </summary>
        private const string ListSql = "SELECT * FROM (SELECT q.ID, q.ClassID, c.ClassName, q.Title, q.Content, q.Keyword, q.UserID, q.UserName, q.ClickRate, q.IsEnd, q.IsTransfer, q.CreateTime FROM Questions q LEFT JOIN KnowledgeClass_E c ON c.ID=q.ClassID) q";

        public Questions GetQuestions(int id)
        {
            // ListSql wraps the join in a derived table named q, so filters use q.ID and
            // q.ClassName alike.
            return SqlHelper.Model<Questions>(ListSql + " WHERE q.ID=@id", SqlHelper.P("@id", id));
        }

        /// <summary>
        /// 分页列表：classIDs 为类别编号（逗号分隔，空则全部）；strWhere 以 " and ..." 接在条件后；
        /// totalCount 为总条数，pageCount 为页数
        /// </summary>
        public DataTable GetQuestionsList(string classIDs, string strWhere, int pageSize, int pageIndex, out int totalCount, out int pageCount)
        {
            // "WHERE 1=1" lets the class filter and strWhere both be added with " and"; strWhere
            // must begin with " and".
            string sql = ListSql + " WHERE 1=1";
            if (!string.IsNullOrEmpty(classIDs))
            {
                // classIDs goes through Knowledge_EBFL.IdList before being placed in the IN list.
                sql += " and q.ClassID in (" + Knowledge_EBFL.IdList(classIDs) + ")";
            }
            // Newest first, with ID as a tiebreak so questions sharing a CreateTime keep one fixed
            // order from page to page.
            return Knowledge_EBFL.PageList("Questions", sql + strWhere + " ORDER BY q.CreateTime DESC, q.ID DESC", pageSize, pageIndex, out totalCount, out pageCount);
        }

        /// <summary>
        /// 最新的 5 个问题：strWhere 为条件本身（表别名 q）
        /// </summary>
        public DataSet GetQuestionsTop5DS(string strWhere)
        {
            // Unlike GetQuestionsList, strWhere always follows WHERE, so callers must pass a
            // condition such as "q.IsEnd=0".
            return SqlHelper.Query("Questions", ListSql + " WHERE " + strWhere + " ORDER BY q.CreateTime DESC, q.ID DESC LIMIT 5");
        }

        /// <summary>
        /// userID 回答过的问题，最近回答的在前
        /// </summary>
        public DataTable GetAnsweredQuestions(string userID, int pageSize, int pageIndex, out int totalCount, out int pageCount)
        {
            // Page numbers below 1 are treated as page 1, so the skip computed below is never
            // negative.
            if (pageIndex < 1)
            {
                pageIndex = 1;
            }
            // Groups the user's answers per question, so a question answered several times joins
            // once, and its highest answer ID stands for the latest answer.
            string answered = " JOIN (SELECT QuestionID, MAX(ID) AS LastAnswer FROM Answers WHERE UserID=@uid GROUP BY QuestionID) a ON a.QuestionID=q.ID";
            totalCount = SqlHelper.Count("SELECT COUNT(*) FROM (" + ListSql + answered + ") t", SqlHelper.P("@uid", userID));
            // Ceiling division: 21 rows at pageSize 10 give (21+9)/10 = 3 pages; a pageSize of 0
            // throws DivideByZeroException.
            pageCount = (totalCount + pageSize - 1) / pageSize;
            // Page 3 at size 10 binds skip 20 and take 10; the same @uid feeds the joined
            // subquery.
            return SqlHelper.Query("Questions", ListSql + answered + " ORDER BY a.LastAnswer DESC LIMIT @skip, @take", SqlHelper.P("@uid", userID),
                SqlHelper.P("@skip", (pageIndex - 1) * pageSize), SqlHelper.P("@take", pageSize)).Tables[0];
        }

        /// <summary>
        /// 新增问题，model.ID 取得新问题的 ID
        /// </summary>
        public void AddQuestions(Questions model)
        {
            // The value returned by SqlHelper.Insert is written back to model.ID; CreateTime comes
            // from the database clock through NOW().
            model.ID = SqlHelper.Insert("INSERT INTO Questions (ClassID, Title, Content, Keyword, UserID, UserName, CreateTime) VALUES (@cid, @title, @content, @keyword, @uid, @uname, NOW())",
                SqlHelper.P("@cid", model.ClassID), SqlHelper.P("@title", model.Title), SqlHelper.P("@content", model.Content),
                SqlHelper.P("@keyword", model.Keyword), SqlHelper.P("@uid", model.UserID), SqlHelper.P("@uname", model.UserName));
        }

        /// <summary>
        /// 修改类别、标题、内容、关键字
        /// </summary>
        public void UpdateQuestions(Questions model)
        {
            // UserID, UserName, ClickRate and the state flags are left unchanged.
            SqlHelper.Execute("UPDATE Questions SET ClassID=@cid, Title=@title, Content=@content, Keyword=@keyword, LastWriteTime=NOW() WHERE ID=@id",
                SqlHelper.P("@cid", model.ClassID), SqlHelper.P("@title", model.Title), SqlHelper.P("@content", model.Content),
                SqlHelper.P("@keyword", model.Keyword), SqlHelper.P("@id", model.ID));
        }

        /// <summary>
        /// 删除问题及其回答、补充
        /// </summary>
        public void DeleteQuestions(int id)
        {
            // A single delete reuses the batch path with a one-item id list.
            BatchDeleteQuestions(id.ToString());
        }

        public void BatchDeleteQuestions(string ids)
        {
            // The same id list text is used in all three deletes: answers and additions first,
            // then the questions.
            string list = Knowledge_EBFL.IdList(ids);
            SqlHelper.Execute("DELETE FROM Answers WHERE QuestionID IN (" + list + ")");
            SqlHelper.Execute("DELETE FROM QuestionAddition WHERE QuestionID IN (" + list + ")");
            SqlHelper.Execute("DELETE FROM Questions WHERE ID IN (" + list + ")");
        }

        public void AddQuestionClickRate(int id)
        {
            // The increment happens inside SQL, so two clicks at once each add one instead of one
            // overwriting the other.
            SqlHelper.Execute("UPDATE Questions SET ClickRate=ClickRate+1 WHERE ID=@id", SqlHelper.P("@id", id));
        }

        /// <summary>
        /// 有了最佳答案的问题为已解决
        /// </summary>
        public void QuestionIsEnd(int id)
        {
            // Only changes a question that is still open and has an answer with IsBestAnswer=1;
            // otherwise no row changes, and LastWriteTime is not touched.
            SqlHelper.Execute("UPDATE Questions SET IsEnd=1 WHERE ID=@id AND IsEnd=0 AND EXISTS (SELECT 1 FROM Answers WHERE QuestionID=@id AND IsBestAnswer=1)", SqlHelper.P("@id", id));
        }

        /// <summary>
        /// 设为已解决
        /// </summary>
        public void UpdateQuestionState(int id)
        {
            // Unlike QuestionIsEnd, this closes the question whether or not a best answer exists,
            // and stamps LastWriteTime.
            SqlHelper.Execute("UPDATE Questions SET IsEnd=1, LastWriteTime=NOW() WHERE ID=@id", SqlHelper.P("@id", id));
        }

        /// <summary>
        /// 设为已转为个人知识
        /// </summary>
        public void QuestionTransfer(int id)
        {
            SqlHelper.Execute("UPDATE Questions SET IsTransfer=1, LastWriteTime=NOW() WHERE ID=@id", SqlHelper.P("@id", id));
        }

        /// <summary>
        /// 问题已采纳的回答数（不含最佳答案）
        /// </summary>
        public int GetQuestionTrueAnswerCount(int id)
        {
            // Counts rows with TrueAnswer=1; IsBestAnswer is not looked at.
            return SqlHelper.Count("SELECT COUNT(*) FROM Answers WHERE QuestionID=@id AND TrueAnswer=1", SqlHelper.P("@id", id));
        }
    }
}
