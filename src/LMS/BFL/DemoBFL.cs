using System.Data;
using LMS.IDAL;

namespace LMS.BFL
{
    public class DemoBFL
    {
        public static readonly DemoBFL Instance = new DemoBFL();

        private readonly IDemoDAL dal = new LMS.OracleDAL.DemoDAL();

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
