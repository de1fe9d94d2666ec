using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using MySqlConnector;

namespace LMS.DAL
{
    /// <summary>
    /// The one data helper: opens the connection from the g_strConnectionString app setting.
    /// Values always travel as parameters (P("@name", value)).
    /// </summary>
    public static class SqlHelper
    {
        public static string ConnectionString
        {
            get { return ConfigurationManager.AppSettings["g_strConnectionString"]; }
        }

        public static MySqlParameter P(string name, object value)
        {
            return new MySqlParameter(name, value ?? DBNull.Value);
        }

        private static MySqlCommand Command(MySqlConnection conn, string sql, MySqlParameter[] ps)
        {
            MySqlCommand cmd = new MySqlCommand(sql, conn);
            if (ps != null)
            {
                cmd.Parameters.AddRange(ps);
            }
            return cmd;
        }

        /// <summary>Runs a query; the first table is named tableName.</summary>
        public static DataSet Query(string tableName, string sql, params MySqlParameter[] ps)
        {
            using (MySqlConnection conn = new MySqlConnection(ConnectionString))
            {
                DataSet ds = new DataSet();
                new MySqlDataAdapter(Command(conn, sql, ps)).Fill(ds, tableName);
                return ds;
            }
        }

        /// <summary>
        /// One page of a query: Tables[0] holds the row count (Total), Tables[1] (named tableName) the rows of page pageIndex
        /// (from 1; below 1 counts as 1). from is the FROM ... WHERE part that ps fill in, order the ORDER BY.
        /// </summary>
        public static DataSet Page(string tableName, string select, string from, string order, int pageSize, int pageIndex,
            out int recordCount, out int pageCount, params MySqlParameter[] ps)
        {
            if (pageIndex < 1)
            {
                pageIndex = 1;
            }
            DataSet ds = Query("Total", "SELECT COUNT(*) AS Total" + from, ps);
            recordCount = Convert.ToInt32(ds.Tables[0].Rows[0][0]);
            pageCount = (recordCount + pageSize - 1) / pageSize;
            List<MySqlParameter> all = new List<MySqlParameter>(ps) { P("@skip", (pageIndex - 1) * pageSize), P("@take", pageSize) };
            ds.Tables.Add(Query(tableName, select + from + order + " LIMIT @skip, @take", all.ToArray()).Tables[0].Copy());
            return ds;
        }

        public static int Execute(string sql, params MySqlParameter[] ps)
        {
            using (MySqlConnection conn = new MySqlConnection(ConnectionString))
            {
                conn.Open();
                return Command(conn, sql, ps).ExecuteNonQuery();
            }
        }

        /// <summary>Runs an INSERT and returns the new row's AUTO_INCREMENT id.</summary>
        public static int Insert(string sql, params MySqlParameter[] ps)
        {
            using (MySqlConnection conn = new MySqlConnection(ConnectionString))
            {
                conn.Open();
                MySqlCommand cmd = Command(conn, sql, ps);
                cmd.ExecuteNonQuery();
                return (int)cmd.LastInsertedId;
            }
        }

        public static object Scalar(string sql, params MySqlParameter[] ps)
        {
            using (MySqlConnection conn = new MySqlConnection(ConnectionString))
            {
                conn.Open();
                object o = Command(conn, sql, ps).ExecuteScalar();
                return o == DBNull.Value ? null : o;
            }
        }

        /// <summary>Reads each row into a model: a column fills the property of its name (any case).</summary>
        public static IList<T> List<T>(string sql, params MySqlParameter[] ps) where T : new()
        {
            IList<T> list = new List<T>();
            foreach (DataRow r in Query(typeof(T).Name, sql, ps).Tables[0].Rows)
            {
                list.Add(ToModel<T>(r));
            }
            return list;
        }

        /// <summary>The first row as a model, or null when there is none.</summary>
        public static T Model<T>(string sql, params MySqlParameter[] ps) where T : class, new()
        {
            IList<T> list = List<T>(sql, ps);
            return list.Count == 0 ? null : list[0];
        }

        public static T ToModel<T>(DataRow r) where T : new()
        {
            T m = new T();
            foreach (DataColumn c in r.Table.Columns)
            {
                System.Reflection.PropertyInfo p = typeof(T).GetProperty(c.ColumnName,
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase);
                if (p != null && p.CanWrite && r[c] != DBNull.Value)
                {
                    Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                    p.SetValue(m, t == typeof(bool) ? Convert.ToInt32(r[c]) != 0 : t == typeof(string) ? r[c].ToString() : Convert.ChangeType(r[c], t), null);
                }
            }
            return m;
        }

        public static int Count(string sql, params MySqlParameter[] ps)
        {
            return Convert.ToInt32(Scalar(sql, ps) ?? 0);
        }
    }
}
