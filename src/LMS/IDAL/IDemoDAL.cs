using System.Data;

namespace LMS.IDAL
{
    /// <summary>
    /// The demo data-access contract that 027's DemoDAL implements.
    /// </summary>
    public interface IDemoDAL
    {
        string GetHelloWorld();

        DataSet GetDataSmall();
    }
}
