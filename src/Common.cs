using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;

/// <summary>
/// Helpers the pages call as Common.X: input cleaning, display shortening, tree dropdowns, lists
/// as DataSets, the password hash.
/// </summary>
public static class Common
{
    /// <summary>
    /// Removes the characters that break out of a quoted SQL literal or into markup: ' " \ &lt; &gt;.
    /// </summary>
    public static string ReplaceBadChar(string strChar)
    {
        return strChar.Replace("'", "").Replace("\"", "").Replace("\\", "").Replace("<", "").Replace(">", "");
    }

    /// <summary>HTML-encodes the text.</summary>
    public static string ReplaceHtml(string str)
    {
        return HttpUtility.HtmlEncode(str);
    }

    /// <summary>Cuts the text to maxLen characters, marking the cut with "...".</summary>
    public static string CutString(string str, int maxLen)
    {
        return str.Length > maxLen ? str.Substring(0, maxLen) + "..." : str;
    }

    /// <summary>Cuts a long text (an exception's ToString()) to 200 characters for a message box.</summary>
    public static string SubLongInfo(string str)
    {
        return CutString(str, 200);
    }

    /// <summary>Removes every trailing separator token (the callers join eight boxes, the empty ones last).</summary>
    public static string TrimEnd(string str, string token)
    {
        while (str.EndsWith(token, StringComparison.Ordinal))
        {
            str = str.Substring(0, str.Length - token.Length);
        }
        return str;
    }

    /// <summary>A time stamp to the millisecond, used as a new file's name.</summary>
    public static string SpanDataStr()
    {
        return DateTime.Now.ToString("yyyyMMddHHmmssfff");
    }

    /// <summary>MD5 of the text's UTF-8 bytes as upper-case hex: the form the authority server stores passwords in.</summary>
    public static string SetMD5(string str)
    {
        using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
        {
            return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(str))).Replace("-", "");
        }
    }

    public static string ProcessSqlStr(string inputString)
    {  //过滤SQL通用方法
        string SqlStr = "and|or|exec|execute|insert|select|delete|update|alter|create|drop|count|\\*|chr|char|asc|mid|substring|master|truncate|declare|xp_cmdshell|restore|backup|net +user|net +localgroup +administrators";
        try
        {
            if (inputString != null && inputString != string.Empty)
            {
                string SqlRegStr = "\\b(" + SqlStr + ")\\b";
                System.Text.RegularExpressions.Regex Regex = new System.Text.RegularExpressions.Regex(SqlRegStr, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (Regex.IsMatch(inputString))
                {
                    return "";
                }
            }
        }
        catch
        {
            return "";
        }

        return inputString.Replace("'", "\"");
    }

    /// <summary>
    /// Evaluates a plan condition: "true"/"false" results joined by $ (and) and | (or), grouped with
    /// ( ), as PersonalActivity builds it from PlanEFRM's condition string.
    /// </summary>
    public static bool ChangeRelation(string relation)
    {
        return Convert.ToBoolean(new DataTable().Compute(relation.Replace("$", " and ").Replace("|", " or "), ""));
    }

    /// <summary>
    /// One table named after T, a column for each public property (named as the property, typed as
    /// it), a row for each item.
    /// </summary>
    public static DataSet ConvertToDataSet<T>(IList<T> list)
    {
        DataTable dt = new DataTable(typeof(T).Name);
        PropertyInfo[] properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
        foreach (PropertyInfo pi in properties)
        {
            dt.Columns.Add(pi.Name, Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType);
        }
        foreach (T t in list)
        {
            DataRow row = dt.NewRow();
            foreach (PropertyInfo pi in properties)
            {
                row[pi.Name] = pi.GetValue(t, null) ?? DBNull.Value;
            }
            dt.Rows.Add(row);
        }
        DataSet ds = new DataSet();
        ds.Tables.Add(dt);
        return ds;
    }

    /// <summary>
    /// Adds the rows of ds's first table to the dropdown as a tree: the rows whose parentField is
    /// parentValue, each followed by its own children, one "-" more per level below the first.
    /// Called with level -1.
    /// </summary>
    public static void BindDropDownList(DropDownList ddl, DataSet ds, string parentValue, string idField, string parentField, string textField, int level, string prefix)
    {
        level++;
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            if (dr[parentField].ToString() == parentValue)
            {
                ddl.Items.Add(new ListItem(prefix + new string('-', level) + dr[textField], dr[idField].ToString()));
                BindDropDownList(ddl, ds, dr[idField].ToString(), idField, parentField, textField, level, prefix);
            }
        }
    }

    /// <summary>File types the web server runs as pages or reads as its settings.</summary>
    private static readonly string[] ServerPageTypes = { "asp", "asa", "aspx", "ashx", "asmx", "axd", "cer", "cdx", "config", "cshtml", "vbhtml",
        "svc", "soap", "rem", "shtml", "shtm", "stm", "htr", "idc", "xamlx", "xoml" };

    /// <summary>True when the file's type is one of ServerPageTypes (trailing dots and spaces aside, which Windows drops).</summary>
    public static bool IsServerPageType(string fileName)
    {
        string type = System.IO.Path.GetExtension(fileName.TrimEnd('.', ' ')).TrimStart('.').ToLowerInvariant();
        return Array.IndexOf(ServerPageTypes, type) >= 0;
    }

    /// <summary>Merges equal adjacent cells of a column into one cell spanning their rows.</summary>
    public static void GroupRows(GridView gv, int column)
    {
        for (int i = gv.Rows.Count - 2; i >= 0; i--)
        {
            TableCell cell = gv.Rows[i].Cells[column];
            TableCell next = gv.Rows[i + 1].Cells[column];
            if (cell.Text == next.Text)
            {
                cell.RowSpan = next.RowSpan < 2 ? 2 : next.RowSpan + 1;
                next.Visible = false;
            }
        }
    }
}
