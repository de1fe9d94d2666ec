using System.Data;
using LMS.IDAL;

namespace LMS.BFL
{
    public class DemoBFL
    {
        public static readonly DemoBFL Instance = new DemoBFL();

        /// <summary>The data-access class of the namespace the "DAL" app setting names (LMS.DAL for MariaDB, LMS.OracleDAL).</summary>
        private readonly IDemoDAL dal = (IDemoDAL)System.Activator.CreateInstance(
            typeof(DemoBFL).Assembly.GetType(System.Configuration.ConfigurationManager.AppSettings["DAL"] + ".DemoDAL", true));

        public string GetHelloWorld()
        {
            return dal.GetHelloWorld();
        }

        public DataSet GetDataSmall()
        {
            return dal.GetDataSmall();
        }
    }
}
