// Part of the authority stand-in (stubs/Authority): the login web service behind WebServices/WSLogin.asmx.
using System.Data;
using System.Web.Services;

namespace Authority
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class WSLogin : WebService
    {
        [WebMethod]
        public string HelloWorld()
        {
            return "Hello World";
        }

        /// <summary>The active user with this login name and MD5 password (no row if none).</summary>
        [WebMethod]
        public DataTable CheckLogin(string loginName, string md5Password)
        {
            return Db.Query("User",
                "SELECT ID AS id, LoginName AS loginname, UserCName AS cname, UserEName AS ename, Sex AS sex, Phone AS phone, " +
                "Tel AS tel, Email AS email, PhotoURL AS photourl FROM Users " +
                "WHERE LoginName=@l AND Password=@p AND IsActive=1 AND DeleteFlag=0",
                Db.P("@l", loginName), Db.P("@p", md5Password));
        }

        /// <summary>
        /// The right codes the user holds in the subsystem's modules through the groups he is in: a group
        /// takes in its white list and the users standing in its organisations, less its black list.
        /// </summary>
        [WebMethod]
        public DataTable GetUserRight(string userId, string sysId)
        {
            return Db.Query("Right",
                "SELECT DISTINCT r.ActionFunCode FROM ActionFunGroup r " +
                "JOIN Module m ON m.ID = r.ModuleID " +
                "JOIN UserGroup g ON g.ID = r.GroupID " +
                "WHERE r.DeleteFlag=0 AND g.DeleteFlag=0 AND g.IsActive=1 AND m.SubSysID=@s " +
                "AND (EXISTS (SELECT 1 FROM UserGroupQueryCondition c WHERE c.UserGroupID=g.ID AND c.ConditionType='1' AND c.ConditionValue=@u) " +
                "OR EXISTS (SELECT 1 FROM UserGroupQueryCondition c JOIN UserPosition p ON p.OrganizationID=c.ConditionValue AND p.OrganizationType=c.ConditionType " +
                "WHERE c.UserGroupID=g.ID AND c.ConditionType NOT IN ('0','1') AND p.UserID=@u)) " +
                "AND NOT EXISTS (SELECT 1 FROM UserGroupQueryCondition c WHERE c.UserGroupID=g.ID AND c.ConditionType='0' AND c.ConditionValue=@u) " +
                "ORDER BY r.ActionFunCode",
                Db.P("@u", userId), Db.P("@s", sysId));
        }

        [WebMethod]
        public void WriteLoginLog(string loginTime, string userId, string sysId, string browser, string ip)
        {
            Db.Execute("INSERT INTO LogLogin (LoginTime, UserID, SubSysId, Browser, IP) VALUES (@t, @u, @s, @b, @i)",
                Db.P("@t", loginTime), Db.P("@u", userId), Db.P("@s", sysId), Db.P("@b", browser ?? ""), Db.P("@i", ip ?? ""));
        }
    }
}
