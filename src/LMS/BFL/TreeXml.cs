/*
 * Turns a flat table of categories into nested XML, starting at a fixed root with id -1. For each
 * parent it recursively writes every row whose ParentID text equals that parent's id.
 */
using System.Data;
using System.Text;
using System.Web;

namespace LMS.BFL
{
    /// <summary>
    /// 类别树的 XML（绑定 XmlDataSource）：根节点 id 为 -1，其下按 ParentID 逐级嵌套 node 元素（属性 id、name）
    /// </summary>
    internal static class TreeXml
    {
        public static string Build(DataTable dt, string rootName, string idField, string nameField)
        {
            StringBuilder sb = new StringBuilder("<node id=\"-1\" name=\"" + rootName + "\">");
            AppendNodes(sb, dt, "-1", idField, nameField);
            sb.Append("</node>");
            return sb.ToString();
        }

        private static void AppendNodes(StringBuilder sb, DataTable dt, string parentId, string idField, string nameField)
        {
            foreach (DataRow dr in dt.Rows)
            {
                // Each call scans all rows, so n rows cost about n squared comparisons; rows not
                // reachable from -1 are left out.
                if (dr["ParentID"].ToString() == parentId)
                {
                    sb.Append("<node id=\"" + dr[idField] + "\" name=\"" + HttpUtility.HtmlAttributeEncode(dr[nameField].ToString()) + "\">");
                    AppendNodes(sb, dt, dr[idField].ToString(), idField, nameField);
                    sb.Append("</node>");
                }
            }
        }
    }
}
