/*
 * Reads and writes personal knowledge in Knowledge_P, with each row's class name joined from
 * KnowledgeClass_P. List queries only build SQL text and hand paging and class filtering to
 * Knowledge_EBFL helpers. Every other statement goes straight to SqlHelper with named parameters.
 * Besides create, update and delete, it keeps click counts and the transfer status, and reports
 * used keywords, per-class attention and per-user statistics.
 */
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 个人知识
    /// </summary>
    public class Knowledge_PBFL
    {
        public static readonly Knowledge_PBFL Instance = new Knowledge_PBFL();

        /// <summary>
        /// Column list shared by the paged, top-20 and top-5 queries. The LEFT JOIN keeps knowledge
        /// whose ClassID matches no class row; ClassName is then null.
        /// </summary>
        private const string ListSql = "SELECT k.ID, k.ClassID, c.ClassName, k.Title, k.Keyword, k.UserID, k.UserName, k.CreateTime, k.ClickRate, k.Publish, k.Status FROM Knowledge_P k LEFT JOIN KnowledgeClass_P c ON c.ID=k.ClassID";

        /// <summary>
        /// 分页列表：classIDs 为类别编号（逗号分隔，空则全部）；strWhere 以 " and ..." 接在条件后，可以 order by 结尾；
        /// totalCount 为总条数，pageCount 为页数
        /// </summary>
        public DataTable GetKnowledgeList(string classIDs, string strWhere, int pageSize, int pageIndex, out int totalCount, out int pageCount)
        {
            // "WHERE 1=1" lets the InClass filter and the caller's strWhere both be appended as "
            // and ..." fragments. Because strWhere comes last, it may also end with an order by.
            return Knowledge_EBFL.PageList("Knowledge_P", ListSql + " WHERE 1=1" + Knowledge_EBFL.InClass(classIDs) + strWhere, pageSize, pageIndex, out totalCount, out pageCount);
        }

        /// <summary>
        /// 同上，以 ref 取回总条数和页数的调用
        /// </summary>
        public DataTable GetKnowledgeList<T>(string classIDs, string strWhere, int pageSize, int pageIndex, ref T totalCount, ref T pageCount)
        {
            int total, pages;
            DataTable dt = GetKnowledgeList(classIDs, strWhere, pageSize, pageIndex, out total, out pages);
            // Boxing through object means T must be int or object; any other T, such as long,
            // throws InvalidCastException at this cast.
            totalCount = (T)(object)total;
            pageCount = (T)(object)pages;
            return dt;
        }

        /// <summary>
        /// 点击率最高的 20 条，分页
        /// </summary>
        public DataTable GetKnowledgeListTop20(int pageSize, int pageIndex, out int totalCount, out int pageCount)
        {
            // LIMIT 20 is applied first, with ties on ClickRate broken by ID. The outer SELECT
            // makes that a derived table t, so paging covers at most 20 rows.
            return Knowledge_EBFL.PageList("Knowledge_P", "SELECT * FROM (" + ListSql + " ORDER BY k.ClickRate DESC, k.ID DESC LIMIT 20) t", pageSize, pageIndex, out totalCount, out pageCount);
        }

        public Knowledge_P GetKnowledge_P(int id)
        {
            return SqlHelper.Model<Knowledge_P>("SELECT k.*, c.ClassName FROM Knowledge_P k LEFT JOIN KnowledgeClass_P c ON c.ID=k.ClassID WHERE k.ID=@id", SqlHelper.P("@id", id));
        }

        public int AddKnowledge_P(Knowledge_P model)
        {
            // CreateTime comes from the database clock and Publish is stored as 1 or 0. Status and
            // ClickRate are not inserted.
            return SqlHelper.Insert("INSERT INTO Knowledge_P (ClassID, Title, Content, Keyword, UserID, UserName, Publish, CreateTime) VALUES (@cid, @title, @content, @keyword, @uid, @uname, @publish, NOW())",
                SqlHelper.P("@cid", model.ClassID), SqlHelper.P("@title", model.Title), SqlHelper.P("@content", model.Content),
                SqlHelper.P("@keyword", model.Keyword), SqlHelper.P("@uid", model.UserID), SqlHelper.P("@uname", model.UserName),
                SqlHelper.P("@publish", model.Publish ? 1 : 0));
        }

        /// <summary>
        /// 修改类别、标题、内容、关键字、是否公开
        /// </summary>
        public void UpdateKnowledge_P(Knowledge_P model)
        {
            // Only the editable fields change. UserID, UserName, CreateTime, ClickRate and Status
            // stay as they are, and LastWriteTime is stamped with the database time.
            SqlHelper.Execute("UPDATE Knowledge_P SET ClassID=@cid, Title=@title, Content=@content, Keyword=@keyword, Publish=@publish, LastWriteTime=NOW() WHERE ID=@id",
                SqlHelper.P("@cid", model.ClassID), SqlHelper.P("@title", model.Title), SqlHelper.P("@content", model.Content),
                SqlHelper.P("@keyword", model.Keyword), SqlHelper.P("@publish", model.Publish ? 1 : 0), SqlHelper.P("@id", model.ID));
        }

        public void DeleteKnowledge_P(int id)
        {
            SqlHelper.Execute("DELETE FROM Knowledge_P WHERE ID=@id", SqlHelper.P("@id", id));
        }

        public void BatchDeleteKnowledge(string ids)
        {
            SqlHelper.Execute("DELETE FROM Knowledge_P WHERE ID IN (" + Knowledge_EBFL.IdList(ids) + ")");
        }

        /// <summary>
        /// 转为企业知识的状态：1 申请中，2 同意，3 不同意
        /// </summary>
        public void UpdateKnowledge_PStatus(Knowledge_P model)
        {
            SqlHelper.Execute("UPDATE Knowledge_P SET Status=@status, LastWriteTime=NOW() WHERE ID=@id",
                SqlHelper.P("@status", model.Status), SqlHelper.P("@id", model.ID));
        }

        public void AddKnowledge_PClickRate(int id)
        {
            // The increment happens in SQL, so each call adds exactly one to the stored value
            // rather than writing back a value read earlier.
            SqlHelper.Execute("UPDATE Knowledge_P SET ClickRate=ClickRate+1 WHERE ID=@id", SqlHelper.P("@id", id));
        }

        /// <summary>
        /// strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetKnowledge_PDS(string strWhere)
        {
            string sql = "SELECT * FROM Knowledge_P";
            // A null strWhere throws at Trim; whitespace-only text means no filter.
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("Knowledge_P", sql);
        }

        public bool HasKnowledge_P(int classId)
        {
            return SqlHelper.Count("SELECT COUNT(*) FROM Knowledge_P WHERE ClassID=@cid", SqlHelper.P("@cid", classId)) > 0;
        }

        /// <summary>
        /// 用过的关键字（字段 KeyWord）
        /// </summary>
        public DataTable GetKnowledge_PKeyWordList()
        {
            // Rows with NULL keywords are skipped too, since NULL<>'' is not true. Each whole
            // Keyword value counts as one entry.
            return SqlHelper.Query("KeyWord", "SELECT DISTINCT Keyword AS KeyWord FROM Knowledge_P WHERE Keyword<>'' ORDER BY Keyword").Tables[0];
        }

        /// <summary>
        /// 最新的 5 条：strWhere 为条件本身（表别名 k）
        /// </summary>
        public DataSet GetKnowledge_PTop5DS(string strWhere)
        {
            // The WHERE keyword is always emitted, so strWhere must be a non-empty condition.
            return SqlHelper.Query("Knowledge_P", ListSql + " WHERE " + strWhere + " ORDER BY k.CreateTime DESC, k.ID DESC LIMIT 5");
        }

        /// <summary>
        /// 各个人知识类别的关注度（类别下知识的点击数之和）
        /// </summary>
        public DataSet GetKnowledgeClass_PAttentionDegree()
        {
            // Starting from the classes keeps classes that have no knowledge. IFNULL turns their
            // null sum into 0, and CAST makes the column an integer. Classes with the same
            // ClassName are merged into one row.
            return SqlHelper.Query("AttentionDegree", "SELECT c.ClassName, CAST(IFNULL(SUM(k.ClickRate), 0) AS SIGNED) AS ClickRate FROM KnowledgeClass_P c LEFT JOIN Knowledge_P k ON k.ClassID=c.ID GROUP BY c.ClassName ORDER BY c.ClassName");
        }

        /// <summary>
        /// 有积分的成员的知识统计（userId 为空则全部成员）：UserID、Points（积分之和）、Knowledge_PNum（个人知识数）、
        /// TransferNum（转为企业知识数）、QuestionsNum（提问数）、AnswerNum（被采纳的回答数）、GradeName、Rank（积分所在等级）
        /// </summary>
        public DataSet GetUserStatisticsInfo(string userId)
        {
            // An empty userId makes "@uid=''" true, so every user with Points rows is included;
            // users without points never appear. Grades match on inclusive bounds: 150 points
            // falls in a 100–199 grade. With no matching grade, GradeName and Rank are null.
            return SqlHelper.Query("UserStatistics", "SELECT p.UserID, p.Points,"
                + " (SELECT COUNT(*) FROM Knowledge_P k WHERE k.UserID=p.UserID) AS Knowledge_PNum,"
                + " (SELECT COUNT(*) FROM Knowledge_P k WHERE k.UserID=p.UserID AND k.Status=2) AS TransferNum,"
                + " (SELECT COUNT(*) FROM Questions q WHERE q.UserID=p.UserID) AS QuestionsNum,"
                + " (SELECT COUNT(*) FROM Answers a WHERE a.UserID=p.UserID AND (a.IsBestAnswer=1 OR a.TrueAnswer=1)) AS AnswerNum,"
                + " g.Name AS GradeName, g.Rank"
                + " FROM (SELECT UserID, CAST(SUM(Point) AS SIGNED) AS Points FROM Points WHERE @uid='' OR UserID=@uid GROUP BY UserID) p"
                + " LEFT JOIN Grade g ON p.Points BETWEEN g.LowLimit AND g.HighLimit"
                + " ORDER BY p.Points DESC, p.UserID", SqlHelper.P("@uid", userId));
        }
    }
}
