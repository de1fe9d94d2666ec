/*
 * Data access for company knowledge articles in Knowledge_E, joined to KnowledgeClass_E for the
 * category name. List queries start from SQL ending in WHERE 1=1, so InClass and caller-supplied
 * strWhere text can be appended as " and ..." clauses. PageList runs such SQL twice: once wrapped
 * in COUNT(*) for the totals, then with LIMIT for one page. IdList parses comma-separated IDs as
 * integers, for both the category filter and batch delete. The other methods handle single-row
 * read, insert, update, delete, click counting and the keyword list.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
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
        /// The LEFT JOIN keeps articles whose category row is missing, with a NULL ClassName.
        /// </summary>
        private const string ListSql = "SELECT k.ID, k.ClassID, c.ClassName, k.Title, k.Keyword, k.UserID, k.UserName, k.CreateTime, k.ClickRate FROM Knowledge_E k LEFT JOIN KnowledgeClass_E c ON c.ID=k.ClassID WHERE 1=1";

        /// <summary>
        /// 知识列表：表别名 k，strWhere 以 " and ..." 接在条件后
        /// </summary>
        public IList<Knowledge_E> GetKnowledge_EList(string strWhere)
        {
            // Selects k.* only, so ClassName is not filled here.
            return SqlHelper.List<Knowledge_E>("SELECT k.* FROM Knowledge_E k WHERE 1=1" + strWhere);
        }

        /// <summary>
        /// 分页列表：classIDs 为类别编号（逗号分隔，空则全部）；strWhere 以 " and ..." 接在条件后，可以 order by 结尾；
        /// totalCount 为总条数，pageCount 为页数
        /// </summary>
        public DataTable GetKnowledgeList(string classIDs, string strWhere, int pageSize, int pageIndex, out int totalCount, out int pageCount)
        {
            // The class filter goes before strWhere because strWhere may end with ORDER BY, which
            // must stay last before PageList appends LIMIT.
            return PageList("Knowledge_E", ListSql + InClass(classIDs) + strWhere, pageSize, pageIndex, out totalCount, out pageCount);
        }

        /// <summary>
        /// 同上，以 ref 取回总条数和页数的调用
        /// </summary>
        public DataTable GetKnowledgeList<T>(string classIDs, string strWhere, int pageSize, int pageIndex, ref T totalCount, ref T pageCount)
        {
            // T must be int or object: the result is unboxed through object, so any other T, even
            // long, throws InvalidCastException.
            int total, pages;
            DataTable dt = GetKnowledgeList(classIDs, strWhere, pageSize, pageIndex, out total, out pages);
            totalCount = (T)(object)total;
            pageCount = (T)(object)pages;
            return dt;
        }

        /// <summary>
        /// " and k.ClassID in (...)"，类别编号逐个按整数取
        /// </summary>
        internal static string InClass(string classIDs)
        {
            // Null or empty means no category filter.
            if (string.IsNullOrEmpty(classIDs))
            {
                return "";
            }
            return " and k.ClassID in (" + IdList(classIDs) + ")";
        }

        /// <summary>
        /// 取 sql 的第 pageIndex 页（小于 1 按 1）
        /// </summary>
        internal static DataTable PageList(string tableName, string sql, int pageSize, int pageIndex, out int totalCount, out int pageCount)
        {
            if (pageIndex < 1)
            {
                pageIndex = 1;
            }
            // Counting over the same SQL as a derived table keeps the count consistent with the
            // page query; MySQL requires the alias t.
            totalCount = SqlHelper.Count("SELECT COUNT(*) FROM (" + sql + ") t");
            // Ceiling division: 45 rows with pageSize 20 gives (45+19)/20 = 3 pages; a pageSize of
            // 0 throws DivideByZeroException.
            pageCount = (totalCount + pageSize - 1) / pageSize;
            // LIMIT offset, count: page 3 with size 20 skips 40 and takes 20; a page past the end
            // returns an empty table.
            return SqlHelper.Query(tableName, sql + " LIMIT @skip, @take",
                SqlHelper.P("@skip", (pageIndex - 1) * pageSize), SqlHelper.P("@take", pageSize)).Tables[0];
        }

        /// <summary>
        /// 逗号分隔的编号，逐个按整数取
        /// </summary>
        internal static string IdList(string ids)
        {
            // "1, 2 ,3" becomes "1,2,3"; an empty or non-numeric entry, such as one left by a
            // trailing comma, makes int.Parse throw FormatException, so only integers reach the
            // SQL.
            return string.Join(",", ids.Split(',').Select(s => int.Parse(s.Trim()).ToString()));
        }

        public Knowledge_E GetKnowledge_E(int id)
        {
            return SqlHelper.Model<Knowledge_E>("SELECT k.*, c.ClassName FROM Knowledge_E k LEFT JOIN KnowledgeClass_E c ON c.ID=k.ClassID WHERE k.ID=@id", SqlHelper.P("@id", id));
        }

        public int AddKnowledge_E(Knowledge_E model)
        {
            // CreateTime is taken from the database server's NOW(); ClickRate is not set here.
            return SqlHelper.Insert("INSERT INTO Knowledge_E (ClassID, Title, Content, Keyword, UserID, UserName, CreateTime) VALUES (@cid, @title, @content, @keyword, @uid, @uname, NOW())",
                SqlHelper.P("@cid", model.ClassID), SqlHelper.P("@title", model.Title), SqlHelper.P("@content", model.Content),
                SqlHelper.P("@keyword", model.Keyword), SqlHelper.P("@uid", model.UserID), SqlHelper.P("@uname", model.UserName));
        }

        /// <summary>
        /// 修改类别、标题、内容、关键字
        /// </summary>
        public void UpdateKnowledge_E(Knowledge_E model)
        {
            SqlHelper.Execute("UPDATE Knowledge_E SET ClassID=@cid, Title=@title, Content=@content, Keyword=@keyword, LastWriteTime=NOW() WHERE ID=@id",
                SqlHelper.P("@cid", model.ClassID), SqlHelper.P("@title", model.Title), SqlHelper.P("@content", model.Content),
                SqlHelper.P("@keyword", model.Keyword), SqlHelper.P("@id", model.ID));
        }

        public void DeleteKnowledge_E(int id)
        {
            SqlHelper.Execute("DELETE FROM Knowledge_E WHERE ID=@id", SqlHelper.P("@id", id));
        }

        public void BatchDeleteKnowledge(string ids)
        {
            // IDs pass through IdList before being spliced into IN (...).
            SqlHelper.Execute("DELETE FROM Knowledge_E WHERE ID IN (" + IdList(ids) + ")");
        }

        public void AddKnowledge_EClickRate(int id)
        {
            // Incrementing in SQL avoids a read-then-write round trip.
            SqlHelper.Execute("UPDATE Knowledge_E SET ClickRate=ClickRate+1 WHERE ID=@id", SqlHelper.P("@id", id));
        }

        /// <summary>
        /// strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetKnowledge_EDS(string strWhere)
        {
            string sql = "SELECT * FROM Knowledge_E";
            // A null strWhere throws here; blank means all rows.
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("Knowledge_E", sql);
        }

        /// <summary>
        /// 用过的关键字（字段 KeyWord）
        /// </summary>
        public DataTable GetKnowledge_EKeyWordList()
        {
            // Keyword<>'' excludes empty strings and NULLs alike, since a NULL comparison is never
            // true; the alias gives the column name KeyWord.
            return SqlHelper.Query("KeyWord", "SELECT DISTINCT Keyword AS KeyWord FROM Knowledge_E WHERE Keyword<>'' ORDER BY Keyword").Tables[0];
        }
    }
}
