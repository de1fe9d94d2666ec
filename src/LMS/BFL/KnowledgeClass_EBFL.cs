/*
 * Reads and edits the company knowledge category tree in KnowledgeClass_E, where each row points
 * to its parent through ParentID. GetKnowledgeClassXML loads ID, parent and name rows in ID order
 * and hands them to TreeXml.Build to nest them under one root. GetKnowledgeLeafClass returns
 * categories that no row names as its parent. The remaining methods check a name, then insert,
 * rename or delete a row by ID.
 */
using System.Collections.Generic;
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 企业知识类别（树）
    /// </summary>
    public class KnowledgeClass_EBFL
    {
        public static readonly KnowledgeClass_EBFL Instance = new KnowledgeClass_EBFL();

        /// <summary>
        /// 类别树的 XML（绑定 XmlDataSource）：根节点 id 为 -1，其下按 ParentID 逐级嵌套；strWhere 以 " and ..." 接在条件后
        /// </summary>
        public string GetKnowledgeClassXML(string strWhere)
        {
            // WHERE 1=1 lets strWhere be empty or start with " and"; it is spliced in as text.
            DataTable dt = SqlHelper.Query("KnowledgeClass_E", "SELECT ID, ParentID, ClassName FROM KnowledgeClass_E WHERE 1=1" + strWhere + " ORDER BY ID").Tables[0];
            return TreeXml.Build(dt, "知识类别", "ID", "ClassName");
        }

        /// <summary>
        /// 没有下级的类别
        /// </summary>
        public IList<KnowledgeClass_E> GetKnowledgeLeafClass()
        {
            // A category is a leaf when no row has its ID as ParentID.
            return SqlHelper.List<KnowledgeClass_E>("SELECT c.ID, c.ParentID, c.ClassName FROM KnowledgeClass_E c WHERE NOT EXISTS (SELECT 1 FROM KnowledgeClass_E s WHERE s.ParentID=c.ID) ORDER BY c.ID");
        }

        public bool HasKnowledgeClassName(string className)
        {
            // Names are checked across the whole table, not only among siblings.
            return SqlHelper.Count("SELECT COUNT(*) FROM KnowledgeClass_E WHERE ClassName=@name", SqlHelper.P("@name", className)) > 0;
        }

        public int AddKnowledgeClass_E(KnowledgeClass_E model)
        {
            return SqlHelper.Insert("INSERT INTO KnowledgeClass_E (ParentID, ClassName) VALUES (@pid, @name)",
                SqlHelper.P("@pid", model.ParentID), SqlHelper.P("@name", model.ClassName));
        }

        public void UpdateKnowledgeClass_E(KnowledgeClass_E model)
        {
            // Only ClassName changes; ParentID stays, so a category cannot be moved through this
            // method.
            SqlHelper.Execute("UPDATE KnowledgeClass_E SET ClassName=@name, LastWriteTime=NOW() WHERE ID=@id",
                SqlHelper.P("@name", model.ClassName), SqlHelper.P("@id", model.ID));
        }

        public void DeleteKnowledgeClass_E(int id)
        {
            SqlHelper.Execute("DELETE FROM KnowledgeClass_E WHERE ID=@id", SqlHelper.P("@id", id));
        }
    }
}
