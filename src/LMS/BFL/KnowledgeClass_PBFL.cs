/*
 * Reads and edits per-user knowledge categories in KnowledgeClass_P, a flat list with no parent
 * links. GetKnowledgeClassXML builds tree XML by hand: a root node with id -1, and one child node
 * per category of the user, in ID order. Name checks and inserts are scoped to the user. Rename
 * and delete key on the row ID alone, without a user check.
 */
using System.Data;
using System.Text;
using System.Web;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 个人知识类别（每人一个平列表）
    /// </summary>
    public class KnowledgeClass_PBFL
    {
        public static readonly KnowledgeClass_PBFL Instance = new KnowledgeClass_PBFL();

        public DataSet GetKnowledgeClass_PDS(string userId)
        {
            return SqlHelper.Query("KnowledgeClass_P", "SELECT ID, ClassName, UserID FROM KnowledgeClass_P WHERE UserID=@uid ORDER BY ID", SqlHelper.P("@uid", userId));
        }

        /// <summary>
        /// 类别树的 XML（绑定 XmlDataSource）：根节点 id 为 -1，其下为此人的各类别
        /// </summary>
        public string GetKnowledgeClassXML(string userId)
        {
            // Root id -1 stands apart from the category IDs listed beneath it.
            StringBuilder sb = new StringBuilder("<node id=\"-1\" name=\"个人知识类别\">");
            foreach (DataRow dr in GetKnowledgeClass_PDS(userId).Tables[0].Rows)
            {
                // HtmlAttributeEncode escapes quotes, ampersands and angle brackets so a class
                // name cannot break the attribute; ID is numeric and written raw.
                sb.Append("<node id=\"" + dr["ID"] + "\" name=\"" + HttpUtility.HtmlAttributeEncode(dr["ClassName"].ToString()) + "\" />");
            }
            sb.Append("</node>");
            return sb.ToString();
        }

        public bool HasKnowledgeClassName(string className, string userId)
        {
            // The same name may exist for different users.
            return SqlHelper.Count("SELECT COUNT(*) FROM KnowledgeClass_P WHERE ClassName=@name AND UserID=@uid",
                SqlHelper.P("@name", className), SqlHelper.P("@uid", userId)) > 0;
        }

        public int AddKnowledgeClass_P(KnowledgeClass_P model)
        {
            return SqlHelper.Insert("INSERT INTO KnowledgeClass_P (UserID, ClassName) VALUES (@uid, @name)",
                SqlHelper.P("@uid", model.UserID), SqlHelper.P("@name", model.ClassName));
        }

        public void UpdateKnowledgeClass_P(KnowledgeClass_P model)
        {
            SqlHelper.Execute("UPDATE KnowledgeClass_P SET ClassName=@name, LastWriteTime=NOW() WHERE ID=@id",
                SqlHelper.P("@name", model.ClassName), SqlHelper.P("@id", model.ID));
        }

        public void DeleteKnowledgeClass_P(int id)
        {
            SqlHelper.Execute("DELETE FROM KnowledgeClass_P WHERE ID=@id", SqlHelper.P("@id", id));
        }
    }
}
