/*
 * Inserts, fetches by ID and deletes knowledge attachment rows with parameterised statements. The
 * list query appends the caller's condition after WHERE when that condition is not blank.
 */
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 知识附件
    /// </summary>
    public class AttachmentBFL
    {
        public static readonly AttachmentBFL Instance = new AttachmentBFL();

        /// <summary>
        /// strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetAttachmentDS(string strWhere)
        {
            string sql = "SELECT * FROM Attachment";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("Attachment", sql);
        }

        public void AddAttachment(Attachment model)
        {
            // Only these five columns are written; ID and any other columns take the table's
            // defaults.
            SqlHelper.Execute("INSERT INTO Attachment (KnowledgeID, Type, Name, Address, Size) VALUES (@KnowledgeID, @Type, @Name, @Address, @Size)",
                SqlHelper.P("@KnowledgeID", model.KnowledgeID), SqlHelper.P("@Type", model.Type), SqlHelper.P("@Name", model.Name),
                SqlHelper.P("@Address", model.Address), SqlHelper.P("@Size", model.Size));
        }

        public Attachment GetAttachment(int id)
        {
            return SqlHelper.Model<Attachment>("SELECT * FROM Attachment WHERE ID=@id", SqlHelper.P("@id", id));
        }

        public void DeleteAttachment(int id)
        {
            // Removes the row itself; this code does nothing with the file that Address names.
            SqlHelper.Execute("DELETE FROM Attachment WHERE ID=@id", SqlHelper.P("@id", id));
        }
    }
}
