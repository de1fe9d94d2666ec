/*
 * Reads and maintains course categories, which form a parent-child tree through ParentID in
 * CourseType. The list methods filter on Deleted=0 and order by TypeID, and the XML tree is built
 * from that same filtered DataSet. Deleting only sets a flag on the row. FullCode is inserted as
 * the model carries it, and UpdateCourseTypeFullCode can rewrite it later by ID, while GetFullCode
 * reads a parent's code.
 */
using System.Collections.Generic;
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 课程类别：删除只置 Deleted=1，读出的都是未删除的类别
    /// </summary>
    public class CourseTypeBFL
    {
        public static readonly CourseTypeBFL Instance = new CourseTypeBFL();

        public CourseType GetCourseType(int typeId)
        {
            // Unlike the list methods, this lookup has no Deleted filter, so a category flagged as
            // deleted is still returned.
            return SqlHelper.Model<CourseType>("SELECT * FROM CourseType WHERE TypeID=@id", SqlHelper.P("@id", typeId));
        }

        /// <summary>
        /// strWhere 以 " and ..." 接在条件后
        /// </summary>
        public DataSet GetCourseTypeDS(string strWhere)
        {
            // strWhere is placed between the Deleted filter and ORDER BY, so it must not carry its
            // own ordering.
            return SqlHelper.Query("CourseType", "SELECT * FROM CourseType WHERE Deleted=0" + strWhere + " ORDER BY TypeID");
        }

        public IList<CourseType> GetCourseTypeList(string strWhere)
        {
            return SqlHelper.List<CourseType>("SELECT * FROM CourseType WHERE Deleted=0" + strWhere + " ORDER BY TypeID");
        }

        /// <summary>
        /// 类别树：根节点 id 为 -1，其下按 ParentID 逐级为 node 元素（属性 id、name）
        /// </summary>
        public string GetCourseTypeXml()
        {
            // The empty filter gives every undeleted category, ordered by TypeID, as the table the
            // tree is built from.
            DataTable dt = GetCourseTypeDS("").Tables[0];
            return TreeXml.Build(dt, "课程类别", "TypeID", "Name");
        }

        /// <summary>
        /// 下级类别数
        /// </summary>
        public int GetCourseTypeSubNum(int typeId)
        {
            // Only undeleted direct children are counted; grandchildren are not included.
            return SqlHelper.Count("SELECT COUNT(*) FROM CourseType WHERE Deleted=0 AND ParentID=@id", SqlHelper.P("@id", typeId));
        }

        /// <summary>
        /// 此类别下（未删除）的课程数
        /// </summary>
        public int GetCourseTypeCourseNum(int typeId)
        {
            // Counts rows in Course, not CourseType, and only courses placed directly in this
            // category; courses in its subcategories are not counted.
            return SqlHelper.Count("SELECT COUNT(*) FROM Course WHERE Deleted=0 AND TypeID=@id", SqlHelper.P("@id", typeId));
        }

        public void DeleteCourseType(int typeId)
        {
            // Child categories and courses keep their TypeID and ParentID references; nothing here
            // flags them as well.
            SqlHelper.Execute("UPDATE CourseType SET Deleted=1, LastWriteTime=NOW() WHERE TypeID=@id", SqlHelper.P("@id", typeId));
        }

        /// <summary>
        /// 返回新类别的ID
        /// </summary>
        public int AddCourseType(CourseType model)
        {
            // A null Deleted on the model is stored as 0, so the new category appears in the
            // Deleted=0 lists.
            return SqlHelper.Insert("INSERT INTO CourseType (ParentID, Name, Descrip, FullCode, Deleted, LastWriteTime) VALUES (@ParentID, @Name, @Descrip, @FullCode, @Deleted, @LastWriteTime)",
                SqlHelper.P("@ParentID", model.ParentID), SqlHelper.P("@Name", model.Name), SqlHelper.P("@Descrip", model.Descrip),
                SqlHelper.P("@FullCode", model.FullCode), SqlHelper.P("@Deleted", model.Deleted ?? 0), SqlHelper.P("@LastWriteTime", model.LastWriteTime));
        }

        /// <summary>
        /// 上级类别的全编码（顶层为空）
        /// </summary>
        public string GetFullCode(int parentId)
        {
            // When the scalar comes back null, the empty string is returned instead.
            return (string)SqlHelper.Scalar("SELECT FullCode FROM CourseType WHERE TypeID=@id", SqlHelper.P("@id", parentId)) ?? "";
        }

        /// <summary>
        /// typeId is a string here, unlike the int IDs elsewhere in this class, and it is bound as
        /// given.
        /// </summary>
        public void UpdateCourseTypeFullCode(string fullCode, string typeId)
        {
            SqlHelper.Execute("UPDATE CourseType SET FullCode=@FullCode WHERE TypeID=@id", SqlHelper.P("@FullCode", fullCode), SqlHelper.P("@id", typeId));
        }

        /// <summary>
        /// 只改名称和修改时间
        /// </summary>
        public void UpdateCourseType(CourseType model)
        {
            // ParentID, Descrip, FullCode and Deleted keep their stored values.
            SqlHelper.Execute("UPDATE CourseType SET Name=@Name, LastWriteTime=@LastWriteTime WHERE TypeID=@id",
                SqlHelper.P("@Name", model.Name), SqlHelper.P("@LastWriteTime", model.LastWriteTime), SqlHelper.P("@id", model.TypeID));
        }
    }
}
