// Part of the authority stand-in (stubs/Authority): the WCF service behind WCFService/AuthorityService.svc,
// implementing 026_part's IAuthorityService over the stand-in's own tables (db/authority.sql).
using System;
using System.Collections.Generic;
using System.Data;
using MySqlConnector;
using SMART_Authority.Model;

namespace Authority
{
    public class AuthorityService : IAuthorityService
    {
        #region 读取

        private static string S(DataRow r, string column)
        {
            return Convert.ToString(r[column]);
        }

        private static bool B(DataRow r, string column)
        {
            return Convert.ToBoolean(r[column]);
        }

        private static T[] Rows<T>(DataTable dt, Func<DataRow, T> make)
        {
            T[] list = new T[dt.Rows.Count];
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = make(dt.Rows[i]);
            }
            return list;
        }

        private static T First<T>(DataTable dt, Func<DataRow, T> make) where T : class
        {
            return dt.Rows.Count == 0 ? null : make(dt.Rows[0]);
        }

        private static User ToUser(DataRow r)
        {
            User u = new User();
            u.ID = S(r, "ID");
            u.LoginName = S(r, "LoginName");
            u.Password = S(r, "Password");
            u.UserCName = S(r, "UserCName");
            u.UserEName = S(r, "UserEName");
            u.Sex = S(r, "Sex");
            u.Phone = S(r, "Phone");
            u.Tel = S(r, "Tel");
            u.Email = S(r, "Email");
            u.Address = S(r, "Address");
            u.PhotoURL = S(r, "PhotoURL");
            u.IsActive = B(r, "IsActive");
            u.DeleteFlag = B(r, "DeleteFlag");
            return u;
        }

        private static Organization ToOrganization(DataRow r)
        {
            Organization o = new Organization();
            o.ID = S(r, "ID");
            o.CName = S(r, "CName");
            o.EName = S(r, "EName");
            o.ShortName = S(r, "ShortName");
            o.PreID = S(r, "PreID");
            o.TypeID = S(r, "TypeID");
            o.SortHeight = S(r, "SortHeight");
            o.IsActive = B(r, "IsActive");
            o.DeleteFlag = B(r, "DeleteFlag");
            return o;
        }

        private static OrganizationType ToOrgType(DataRow r)
        {
            OrganizationType t = new OrganizationType();
            t.ID = S(r, "ID");
            t.CName = S(r, "CName");
            t.PreTypeID = S(r, "PreTypeID");
            t.Picture = S(r, "Picture");
            return t;
        }

        private static UserGroup ToUserGroup(DataRow r)
        {
            UserGroup g = new UserGroup();
            g.ID = S(r, "ID");
            g.CName = S(r, "CName");
            g.EName = S(r, "EName");
            g.Remark = S(r, "Remark");
            g.BelongToOrgId = S(r, "BelongToOrgId");
            g.IsActive = B(r, "IsActive");
            g.DeleteFlag = B(r, "DeleteFlag");
            return g;
        }

        private static Module ToModule(DataRow r)
        {
            Module m = new Module();
            m.ID = S(r, "ID");
            m.CName = S(r, "CName");
            return m;
        }

        private static Position ToPosition(DataRow r)
        {
            Position p = new Position();
            p.UserID = S(r, "UserID");
            p.OrganizationID = S(r, "OrganizationID");
            p.OrganizationType = S(r, "OrganizationType");
            return p;
        }

        private static int SortHeight(string s)
        {
            return string.IsNullOrEmpty(s) ? 0 : int.Parse(s);
        }

        private const string UserColumns = "LoginName=@LoginName, Password=@Password, UserCName=@UserCName, UserEName=@UserEName, Sex=@Sex, Phone=@Phone, Tel=@Tel, Email=@Email, Address=@Address, PhotoURL=@PhotoURL, IsActive=@IsActive, DeleteFlag=@DeleteFlag";

        private static MySqlParameter[] UserParameters(User u)
        {
            return new MySqlParameter[]
            {
                Db.P("@ID", u.ID), Db.P("@LoginName", u.LoginName ?? ""), Db.P("@Password", u.Password ?? ""),
                Db.P("@UserCName", u.UserCName ?? ""), Db.P("@UserEName", u.UserEName ?? ""), Db.P("@Sex", u.Sex ?? ""),
                Db.P("@Phone", u.Phone ?? ""), Db.P("@Tel", u.Tel ?? ""), Db.P("@Email", u.Email ?? ""),
                Db.P("@Address", u.Address ?? ""), Db.P("@PhotoURL", u.PhotoURL ?? ""),
                Db.P("@IsActive", u.IsActive ?? true), Db.P("@DeleteFlag", u.DeleteFlag ?? false)
            };
        }

        private const string OrganizationColumns = "CName=@CName, EName=@EName, ShortName=@ShortName, PreID=@PreID, TypeID=@TypeID, SortHeight=@SortHeight, IsActive=@IsActive, DeleteFlag=@DeleteFlag";

        private static MySqlParameter[] OrganizationParameters(Organization o)
        {
            return new MySqlParameter[]
            {
                Db.P("@ID", o.ID), Db.P("@CName", o.CName ?? ""), Db.P("@EName", o.EName ?? ""), Db.P("@ShortName", o.ShortName ?? ""),
                Db.P("@PreID", o.PreID), Db.P("@TypeID", o.TypeID), Db.P("@SortHeight", SortHeight(o.SortHeight)),
                Db.P("@IsActive", o.IsActive ?? true), Db.P("@DeleteFlag", o.DeleteFlag ?? false)
            };
        }

        private const string UserGroupColumns = "CName=@CName, EName=@EName, Remark=@Remark, BelongToOrgId=@BelongToOrgId, IsActive=@IsActive, DeleteFlag=@DeleteFlag";

        private static MySqlParameter[] UserGroupParameters(UserGroup g)
        {
            return new MySqlParameter[]
            {
                Db.P("@ID", g.ID), Db.P("@CName", g.CName ?? ""), Db.P("@EName", g.EName ?? ""), Db.P("@Remark", g.Remark ?? ""),
                Db.P("@BelongToOrgId", g.BelongToOrgId ?? "ALL"), Db.P("@IsActive", g.IsActive), Db.P("@DeleteFlag", g.DeleteFlag)
            };
        }

        private static void AddPosition(string userId, string orgId, string orgType)
        {
            Db.Execute("INSERT INTO UserPosition (UserID, OrganizationID, OrganizationType) VALUES (@u, @o, @t)",
                Db.P("@u", userId), Db.P("@o", orgId), Db.P("@t", orgType));
        }

        #endregion

        #region 用户组

        public void DeleteUserGroup(string strId)
        {
            Db.Execute("UPDATE UserGroup SET DeleteFlag=1 WHERE ID=@id", Db.P("@id", strId));
        }

        public UserGroup GetUserGroup(string strId)
        {
            return First(Db.Query("UserGroup", "SELECT * FROM UserGroup WHERE ID=@id", Db.P("@id", strId)), ToUserGroup);
        }

        public UserGroup[] GetUserGroupByCon(string strCon)
        {
            return Rows(Db.Query("UserGroup", "SELECT * FROM UserGroup WHERE 1=1 " + strCon), ToUserGroup);
        }

        public void AddUserGroup(UserGroup ug)
        {
            Db.Execute("INSERT INTO UserGroup SET " + UserGroupColumns, UserGroupParameters(ug));
        }

        public void UpdateUserGroup(UserGroup ug)
        {
            Db.Execute("UPDATE UserGroup SET " + UserGroupColumns + " WHERE ID=@ID", UserGroupParameters(ug));
        }

        /// <summary>The group's conditions of one type; white and black list entries carry the user's name.</summary>
        public UserGroupQueryCondition[] GetQueryConditionListByCon(string strUserGroupId, string strConditionType)
        {
            DataTable dt = Db.Query("UserGroupQueryCondition",
                "SELECT c.ConditionValue, u.UserCName FROM UserGroupQueryCondition c " +
                "LEFT JOIN Users u ON c.ConditionType IN ('0','1') AND u.ID = c.ConditionValue " +
                "WHERE c.UserGroupID=@g AND c.ConditionType=@t ORDER BY c.ID",
                Db.P("@g", strUserGroupId), Db.P("@t", strConditionType));
            return Rows(dt, r => new UserGroupQueryCondition { ConditionValue = S(r, "ConditionValue"), UserName = S(r, "UserCName") });
        }

        /// <summary>Replaces the group's conditions with the given "type;value" items.</summary>
        public void MutiAddQueryCondition(string[] arr, string strUserGroupId)
        {
            Db.Execute("DELETE FROM UserGroupQueryCondition WHERE UserGroupID=@g", Db.P("@g", strUserGroupId));
            foreach (string item in arr)
            {
                int i = item.IndexOf(';');
                Db.Execute("INSERT INTO UserGroupQueryCondition (UserGroupID, ConditionType, ConditionValue) VALUES (@g, @t, @v)",
                    Db.P("@g", strUserGroupId), Db.P("@t", item.Substring(0, i)), Db.P("@v", item.Substring(i + 1)));
            }
        }

        #endregion

        #region 模块、功能与权限

        public Module[] GetModuleListByPreId(string strPreId, string strSubSysId)
        {
            return Rows(Db.Query("Module", "SELECT * FROM Module WHERE PreID=@p AND SubSysID=@s ORDER BY ID",
                Db.P("@p", strPreId), Db.P("@s", strSubSysId)), ToModule);
        }

        public Module GetModule(string strId)
        {
            return First(Db.Query("Module", "SELECT * FROM Module WHERE ID=@id", Db.P("@id", strId)), ToModule);
        }

        public ActionFunGroup[] GetActionFunGroupList(string strCon)
        {
            return Rows(Db.Query("ActionFunGroup", "SELECT * FROM ActionFunGroup WHERE 1=1 " + strCon),
                r => new ActionFunGroup { ActionFunCode = S(r, "ActionFunCode"), GroupID = S(r, "GroupID"), ModuleID = S(r, "ModuleID"), DeleteFlag = B(r, "DeleteFlag") });
        }

        public Function[] GetFunctionList(string strCon)
        {
            return Rows(Db.Query("Functions", "SELECT * FROM Functions WHERE 1=1 " + strCon),
                r => new Function { ID = S(r, "ID"), FunCode = S(r, "FunCode"), CName = S(r, "CName"), PreID = S(r, "PreID") });
        }

        public XAction[] GetActionList()
        {
            return Rows(Db.Query("XAction", "SELECT * FROM XAction ORDER BY ActionCode"),
                r => new XAction { ActionCode = S(r, "ActionCode"), CName = S(r, "CName") });
        }

        public ActionFun[] GetActionFunListByFunCode(string strFunCode)
        {
            return Rows(Db.Query("ActionFun", "SELECT * FROM ActionFun WHERE FunCode=@f ORDER BY ActionCode", Db.P("@f", strFunCode)),
                r => new ActionFun { ActionCode = S(r, "ActionCode"), ActionFunCode = S(r, "ActionFunCode") });
        }

        /// <summary>Replaces the group's rights in the module with the given comma-joined right codes.</summary>
        public void SaveGroupRight(string strGroupId, string strModuleId, string strActionFunGroups)
        {
            Db.Execute("DELETE FROM ActionFunGroup WHERE GroupID=@g AND ModuleID=@m", Db.P("@g", strGroupId), Db.P("@m", strModuleId));
            foreach (string code in strActionFunGroups.Split(','))
            {
                if (code.Length > 0)
                {
                    Db.Execute("INSERT INTO ActionFunGroup (ActionFunCode, GroupID, ModuleID, DeleteFlag) VALUES (@c, @g, @m, 0)",
                        Db.P("@c", code), Db.P("@g", strGroupId), Db.P("@m", strModuleId));
                }
            }
        }

        #endregion

        #region 机构与机构类型

        public OrganizationType GetOrgType(string strId)
        {
            return First(Db.Query("OrganizationType", "SELECT * FROM OrganizationType WHERE ID=@id", Db.P("@id", strId)), ToOrgType);
        }

        /// <summary>The organisation type with no type under it (the first one, if several).</summary>
        public OrganizationType GetBottomNode()
        {
            return First(Db.Query("OrganizationType",
                "SELECT * FROM OrganizationType t WHERE NOT EXISTS (SELECT 1 FROM OrganizationType c WHERE c.PreTypeID=t.ID) ORDER BY t.ID LIMIT 1"), ToOrgType);
        }

        public OrganizationType[] GetOrganizationTypeListByPreTypeId(string strPreTypeId)
        {
            return Rows(Db.Query("OrganizationType", "SELECT * FROM OrganizationType WHERE PreTypeID=@p ORDER BY ID", Db.P("@p", strPreTypeId)), ToOrgType);
        }

        public Organization[] GetOrganizationListByCon(string strCon)
        {
            return Rows(Db.Query("Organization", "SELECT * FROM Organization WHERE 1=1 " + strCon), ToOrganization);
        }

        /// <summary>The organisations of the type (all of them when the type is "").</summary>
        public Organization[] GetOrganizationListByTypeId(string strTypeId)
        {
            return Rows(Db.Query("Organization", "SELECT * FROM Organization WHERE (@t='' OR TypeID=@t) AND DeleteFlag=0 ORDER BY SortHeight DESC, ID",
                Db.P("@t", strTypeId)), ToOrganization);
        }

        public Organization[] GetOrganizationListByPreId(string strPreId)
        {
            return Rows(Db.Query("Organization", "SELECT * FROM Organization WHERE PreID=@p AND DeleteFlag=0 ORDER BY SortHeight DESC, ID",
                Db.P("@p", strPreId)), ToOrganization);
        }

        /// <summary>All organisations, each after its parent.</summary>
        public Organization[] GetOrganizationList()
        {
            return Rows(Db.Query("Organization", "SELECT * FROM Organization WHERE DeleteFlag=0 ORDER BY ID"), ToOrganization);
        }

        public Organization GetOrganization(string strOrgId)
        {
            return First(Db.Query("Organization", "SELECT * FROM Organization WHERE ID=@id", Db.P("@id", strOrgId)), ToOrganization);
        }

        public void AddOrganization(Organization o)
        {
            Db.Execute("INSERT INTO Organization SET " + OrganizationColumns, OrganizationParameters(o));
        }

        public void UpdateOrganization(Organization o)
        {
            Db.Execute("UPDATE Organization SET " + OrganizationColumns + " WHERE ID=@ID", OrganizationParameters(o));
        }

        public void DeleteOrganization(string strId)
        {
            Db.Execute("UPDATE Organization SET DeleteFlag=1 WHERE ID=@id", Db.P("@id", strId));
        }

        /// <summary>The number of organisations directly under this one.</summary>
        public int OrgIsExistLowerLevel(string strOrgId)
        {
            return Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM Organization WHERE PreID=@id AND DeleteFlag=0", Db.P("@id", strOrgId)));
        }

        #endregion

        #region 用户与职位

        public User GetUserById(string strUserId)
        {
            return First(Db.Query("Users", "SELECT * FROM Users WHERE ID=@id", Db.P("@id", strUserId)), ToUser);
        }

        public User[] GetUserByCondition(string strCon)
        {
            return Rows(Db.Query("Users", "SELECT * FROM Users WHERE 1=1 " + strCon), ToUser);
        }

        /// <summary>Users not deleted, in the organisation (at any level under it), by part of the name and by login name; empty arguments don't filter.</summary>
        public User[] GetUserByCon(string strOrgId, string strUserCName, string strLoginName)
        {
            string sql = "SELECT * FROM Users WHERE DeleteFlag=0";
            if (!string.IsNullOrEmpty(strOrgId))
            {
                sql += " AND ID IN (SELECT UserID FROM UserPosition WHERE OrganizationID=@o)";
            }
            if (!string.IsNullOrEmpty(strUserCName))
            {
                sql += " AND UserCName LIKE @c";
            }
            if (!string.IsNullOrEmpty(strLoginName))
            {
                sql += " AND LoginName=@l";
            }
            return Rows(Db.Query("Users", sql + " ORDER BY ID", Db.P("@o", strOrgId), Db.P("@c", "%" + strUserCName + "%"), Db.P("@l", strLoginName)), ToUser);
        }

        /// <summary>Users not deleted who stand in one of the organisations (of that type) or are on the white list, less those on the black list.</summary>
        public User[] GetUserByPosition(string strOrgTypeId, string strOrgId, string strBlackIds, string strWhiteIds)
        {
            List<MySqlParameter> ps = new List<MySqlParameter>();
            ps.Add(Db.P("@t", strOrgTypeId));
            string orgs = Db.In("o", strOrgId, ps);
            string whites = Db.In("w", strWhiteIds, ps);
            string blacks = Db.In("b", strBlackIds, ps);
            if (orgs == null && whites == null)
            {
                return new User[0];
            }
            string sql = "SELECT * FROM Users WHERE DeleteFlag=0 AND (";
            if (orgs != null)
            {
                sql += "ID IN (SELECT UserID FROM UserPosition WHERE OrganizationType=@t AND OrganizationID " + orgs + ")";
            }
            if (whites != null)
            {
                sql += (orgs != null ? " OR " : "") + "ID " + whites;
            }
            sql += ")";
            if (blacks != null)
            {
                sql += " AND ID NOT " + blacks;
            }
            return Rows(Db.Query("Users", sql + " ORDER BY ID", ps.ToArray()), ToUser);
        }

        /// <summary>Users (deleted ones too) who stand in the organisation of that type.</summary>
        public User[] GetUserInPosition(string strOrgTypeId, string strOrgId)
        {
            return Rows(Db.Query("Users", "SELECT * FROM Users WHERE ID IN (SELECT UserID FROM UserPosition WHERE OrganizationType=@t AND OrganizationID=@o) ORDER BY ID",
                Db.P("@t", strOrgTypeId), Db.P("@o", strOrgId)), ToUser);
        }

        public int GetUserCountByOrgId(string strOrgId)
        {
            return Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM Users WHERE DeleteFlag=0 AND ID IN (SELECT UserID FROM UserPosition WHERE OrganizationID=@o)",
                Db.P("@o", strOrgId)));
        }

        /// <summary>The names of the organisations the user stands in, from the root down, joined by "-".</summary>
        public string GetUserPosition(string strUserId)
        {
            DataTable dt = Db.Query("Organization", "SELECT o.CName FROM UserPosition p JOIN Organization o ON o.ID=p.OrganizationID WHERE p.UserID=@u ORDER BY p.ID",
                Db.P("@u", strUserId));
            string[] names = Rows(dt, r => S(r, "CName"));
            return string.Join("-", names);
        }

        /// <summary>The organisation of the given type the user stands in (an empty one if none).</summary>
        public Organization GetUserPositionName(string strUserId, string strTargetOrgTypeId)
        {
            return First(Db.Query("Organization",
                "SELECT o.* FROM UserPosition p JOIN Organization o ON o.ID=p.OrganizationID WHERE p.UserID=@u AND o.TypeID=@t ORDER BY p.ID LIMIT 1",
                Db.P("@u", strUserId), Db.P("@t", strTargetOrgTypeId)), ToOrganization) ?? new Organization();
        }

        public Position[] GetUserPositionList(string strUserId)
        {
            return Rows(Db.Query("UserPosition", "SELECT * FROM UserPosition WHERE UserID=@u ORDER BY ID", Db.P("@u", strUserId)), ToPosition);
        }

        public void UpdateUser(User user)
        {
            Db.Execute("UPDATE Users SET " + UserColumns + " WHERE ID=@ID", UserParameters(user));
        }

        /// <summary>Saves the user and replaces his positions.</summary>
        public void UpdateUserAndPos(User model, Position[] positions)
        {
            UpdateUser(model);
            Db.Execute("DELETE FROM UserPosition WHERE UserID=@u", Db.P("@u", model.ID));
            foreach (Position p in positions)
            {
                AddPosition(model.ID, p.OrganizationID, p.OrganizationType);
            }
        }

        /// <summary>Adds the user and his positions, given as "orgId|typeId-orgId|typeId-...".</summary>
        public void AddUser(User model, string strPs)
        {
            string id = Db.Insert("INSERT INTO Users SET " + UserColumns, UserParameters(model)).ToString();
            foreach (string ps in strPs.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] p = ps.Split('|');
                AddPosition(id, p[0], p[1]);
            }
        }

        #endregion

        #region 登录日志

        public LogLogin[] GetLogLoginList(string strCon)
        {
            return Rows(Db.Query("LogLogin", "SELECT * FROM LogLogin WHERE 1=1 " + strCon),
                r => new LogLogin { UserID = S(r, "UserID"), loginTime = Convert.ToDateTime(r["LoginTime"]), Browser = S(r, "Browser"), IP = S(r, "IP") });
        }

        #endregion

        #region 站点不调用的操作

        public Module[] GetModuleList(string strCon)
        {
            throw new NotSupportedException();
        }

        public string GetOrgTypeIdByOrg(string orgId)
        {
            throw new NotSupportedException();
        }

        public OrganizationType[] GetOrgTypeList()
        {
            throw new NotSupportedException();
        }

        public ActionFun[] GetUserRight(string strUserId, string strSubSysId)
        {
            throw new NotSupportedException();
        }

        public string[] GetUserIdByPosition(string strOrgTypeId, string strOrgId, string strBlackIds, string strWhiteIds)
        {
            throw new NotSupportedException();
        }

        public string HelloWorld()
        {
            throw new NotSupportedException();
        }

        public User[] GetUserNameAndIdByCon(string strOrgId, string strUserCName, string strLoginName)
        {
            throw new NotSupportedException();
        }

        public User[] GetUserListByUserGroupId(string strGroupId)
        {
            throw new NotSupportedException();
        }

        public ActionFun[] GetUserGroupRight(string strGroupIds, string strSubSysId)
        {
            throw new NotSupportedException();
        }

        public User[] GetUserByOrgType(string strOrgTypeId)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
