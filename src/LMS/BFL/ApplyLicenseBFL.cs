/*
 * Reads license applications together with the license name. The caller's condition is appended
 * after WHERE when it is not blank, and the inner join drops applications whose license row is
 * missing.
 */
using System.Data;
using LMS.DAL;

namespace LMS.BFL
{
    /// <summary>
    /// 执照申请
    /// </summary>
    public class ApplyLicenseBFL
    {
        public static readonly ApplyLicenseBFL Instance = new ApplyLicenseBFL();

        /// <summary>
        /// 申请记录：a 为 ApplyLicense，b 为 License；strWhere 为条件本身（空则全部）
        /// </summary>
        public DataSet GetApplyLicenseDS(string strWhere)
        {
            string sql = "SELECT a.*, b.Name FROM ApplyLicense a INNER JOIN License b ON b.ID=a.LicenseID";
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("ApplyLicense", sql);
        }
    }
}
