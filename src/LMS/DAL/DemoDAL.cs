using System.Data;
using LMS.IDAL;

namespace LMS.DAL
{
    /// <summary>
    /// MariaDB implementation of IDemoDAL, beside 027's Oracle one; the "DAL" app setting names which one the program uses.
    /// </summary>
    public class DemoDAL : IDemoDAL
    {
        public string GetHelloWorld()
        {
            return "HelloWorld!MariaDB";
        }

        /// <summary>
        /// The signed-in users' single-login tokens: a small table of users.
        /// </summary>
        public DataSet GetDataSmall()
        {
            return SqlHelper.Query("OnlineCheck", "SELECT UserID, Token, LastWriteTime FROM OnlineCheck ORDER BY LastWriteTime DESC LIMIT 20");
        }
    }
}
