/*
 * Keeps a tree of plan types in the PlanType table, where each row points at its parent through
 * ParentID and deleting only sets Deleted=1. The list, count and XML readers filter on Deleted=0,
 * while GetPlanType and GetFullCode read a row by ID whether it is flagged or not. GetPlanTypeXml
 * passes the undeleted rows to TreeXml.Build to produce the tree. FullCode is stored as given:
 * GetFullCode reads a parent's value and UpdatePlanTypeFullCode overwrites one by TypeID.
 */
using System.Collections.Generic;
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 计划类型：删除只置 Deleted=1，读出的都是未删除的类型
    /// </summary>
    public class PlanTypeBFL
    {
        public static readonly PlanTypeBFL Instance = new PlanTypeBFL();

        public PlanType GetPlanType(int typeId)
        {
            // No Deleted filter, so a type that has been flagged deleted is still returned.
            return SqlHelper.Model<PlanType>("SELECT * FROM PlanType WHERE TypeID=@id", SqlHelper.P("@id", typeId));
        }

        /// <summary>
        /// strWhere 以 " and ..." 接在条件后
        /// </summary>
        public DataSet GetPlanTypeDS(string strWhere)
        {
            // strWhere follows "Deleted=0" and must begin with " and"; pass "" to get every
            // undeleted type, ordered by TypeID.
            return SqlHelper.Query("PlanType", "SELECT * FROM PlanType WHERE Deleted=0" + strWhere + " ORDER BY TypeID");
        }

        public IList<PlanType> GetPlanTypeList(string strWhere)
        {
            return SqlHelper.List<PlanType>("SELECT * FROM PlanType WHERE Deleted=0" + strWhere + " ORDER BY TypeID");
        }

        /// <summary>
        /// 类型树：根节点 id 为 -1，其下按 ParentID 逐级为 node 元素（属性 id、name）
        /// </summary>
        public string GetPlanTypeXml()
        {
            DataTable dt = GetPlanTypeDS("").Tables[0];
            // Only undeleted rows go into the tree; the Chinese caption is the root's name, TypeID
            // becomes each node's id and Name its name.
            return TreeXml.Build(dt, "计划类型", "TypeID", "Name");
        }

        /// <summary>
        /// 下级类型数
        /// </summary>
        public int GetPlanTypeSubNum(int typeId)
        {
            // Only undeleted children are counted, so a type whose children are all flagged
            // deleted returns 0.
            return SqlHelper.Count("SELECT COUNT(*) FROM PlanType WHERE Deleted=0 AND ParentID=@id", SqlHelper.P("@id", typeId));
        }

        /// <summary>
        /// 此类型下（未删除）的计划数
        /// </summary>
        public int GetPlanTypePlanNum(int typeId)
        {
            return SqlHelper.Count("SELECT COUNT(*) FROM Plan WHERE Deleted=0 AND TypeID=@id", SqlHelper.P("@id", typeId));
        }

        public void DeletePlanType(int typeId)
        {
            // Flags the row instead of removing it; its child types and plans are not changed by
            // this statement, which is why the two counts above exist to be checked first.
            SqlHelper.Execute("UPDATE PlanType SET Deleted=1, LastWriteTime=NOW() WHERE TypeID=@id", SqlHelper.P("@id", typeId));
        }

        /// <summary>
        /// 返回新类型的ID
        /// </summary>
        public int AddPlanType(PlanType model)
        {
            // A null Deleted is stored as 0, so a new type is live unless the model says
            // otherwise.
            return SqlHelper.Insert("INSERT INTO PlanType (ParentID, Name, Descrip, FullCode, Deleted, LastWriteTime) VALUES (@ParentID, @Name, @Descrip, @FullCode, @Deleted, @LastWriteTime)",
                SqlHelper.P("@ParentID", model.ParentID), SqlHelper.P("@Name", model.Name), SqlHelper.P("@Descrip", model.Descrip),
                SqlHelper.P("@FullCode", model.FullCode), SqlHelper.P("@Deleted", model.Deleted ?? 0), SqlHelper.P("@LastWriteTime", model.LastWriteTime));
        }

        /// <summary>
        /// 上级类型的全编码（顶层为空）
        /// </summary>
        public string GetFullCode(int parentId)
        {
            // A null result is turned into an empty string, which is what a top-level type's
            // parent gives.
            return (string)SqlHelper.Scalar("SELECT FullCode FROM PlanType WHERE TypeID=@id", SqlHelper.P("@id", parentId)) ?? "";
        }

        public void UpdatePlanTypeFullCode(string fullCode, string typeId)
        {
            SqlHelper.Execute("UPDATE PlanType SET FullCode=@FullCode WHERE TypeID=@id", SqlHelper.P("@FullCode", fullCode), SqlHelper.P("@id", typeId));
        }

        /// <summary>
        /// 只改名称和修改时间
        /// </summary>
        public void UpdatePlanType(PlanType model)
        {
            // ParentID and FullCode are left as they are, so this cannot move a type within the
            // tree.
            SqlHelper.Execute("UPDATE PlanType SET Name=@Name, LastWriteTime=@LastWriteTime WHERE TypeID=@id",
                SqlHelper.P("@Name", model.Name), SqlHelper.P("@LastWriteTime", model.LastWriteTime), SqlHelper.P("@id", model.TypeID));
        }
    }
}
