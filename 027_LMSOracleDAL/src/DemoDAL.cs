/*
 * Implements IDemoDAL for callers; GetHelloWorld returns the same constant greeting text on every
 * call, with no data access.
 */
using System;
using LMS.IDAL;
using System.Data;

namespace LMS.OracleDAL
{
    public class DemoDAL : IDemoDAL
    {
        public string GetHelloWorld()
        {
            return "HelloWorld!加油吧！兄弟姐妹们~OracleDAL";
        }

        public DataSet GetDataSmall()
        {
            throw new NotImplementedException();
        }
    }
}
