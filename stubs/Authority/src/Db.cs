// Part of the authority stand-in (stubs/Authority): its data helper over the authority database.
using System;
using System.Configuration;
using System.Data;
using MySqlConnector;

namespace Authority
{
    public static class Db
    {
        private static string ConnectionString
        {
            get { return ConfigurationManager.AppSettings["ConnectionString"]; }
        }

        public static MySqlParameter P(string name, object value)
        {
            return new MySqlParameter(name, value ?? DBNull.Value);
        }

        private static MySqlCommand Command(MySqlConnection conn, string sql, MySqlParameter[] ps)
        {
            MySqlCommand cmd = new MySqlCommand(sql, conn);
            cmd.Parameters.AddRange(ps);
            return cmd;
        }

        public static DataTable Query(string tableName, string sql, params MySqlParameter[] ps)
        {
            using (MySqlConnection conn = new MySqlConnection(ConnectionString))
            {
                DataTable dt = new DataTable(tableName);
                new MySqlDataAdapter(Command(conn, sql, ps)).Fill(dt);
                return dt;
            }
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
        public static long Insert(string sql, params MySqlParameter[] ps)
        {
            using (MySqlConnection conn = new MySqlConnection(ConnectionString))
            {
                conn.Open();
                MySqlCommand cmd = Command(conn, sql, ps);
                cmd.ExecuteNonQuery();
                return cmd.LastInsertedId;
            }
        }

        public static object Scalar(string sql, params MySqlParameter[] ps)
        {
            using (MySqlConnection conn = new MySqlConnection(ConnectionString))
            {
                conn.Open();
                return Command(conn, sql, ps).ExecuteScalar();
            }
        }

        /// <summary>"IN (@p0,@p1,...)" over a comma-separated id list, quoted ('a','b') or not (a,b).</summary>
        public static string In(string prefix, string list, System.Collections.Generic.List<MySqlParameter> ps)
        {
            string sql = "";
            string[] items = (list ?? "").Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string v = items[i].Trim();
                if (v.Length > 1 && v.StartsWith("'") && v.EndsWith("'"))
                {
                    v = v.Substring(1, v.Length - 2).Replace("''", "'");
                }
                if (v.Length == 0)
                {
                    continue;
                }
                sql += (sql.Length == 0 ? "" : ",") + "@" + prefix + i;
                ps.Add(P("@" + prefix + i, v));
            }
            return sql.Length == 0 ? null : "IN (" + sql + ")";
        }
    }
}
