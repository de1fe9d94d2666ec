// Stand-in for SMART.Web.Data.db, the raw-SQL helper of the maker's web library (SMART.Web): runs
// the callers' SQL on the application database (g_strConnectionString) through LMS.DAL.SqlHelper.
using System.Data;
using LMS.DAL;

namespace SMART.Web.Data
{
    public class db
    {
        /// <summary>Runs a query; its table is named "Table".</summary>
        public DataSet RunDataSet(string sql)
        {
            return SqlHelper.Query("Table", sql);
        }

        /// <summary>Runs a statement and returns the number of rows it changed.</summary>
        public int RunNonQuery(string sql)
        {
            return SqlHelper.Execute(sql);
        }
    }
}
