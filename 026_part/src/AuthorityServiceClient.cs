#pragma warning disable 1591

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
public class AuthorityServiceClient : System.ServiceModel.ClientBase<IAuthorityService>, IAuthorityService
{
    public AuthorityServiceClient()
    {
    }

    public AuthorityServiceClient(string endpointConfigurationName) :
            base(endpointConfigurationName)
    {
    }

    public AuthorityServiceClient(string endpointConfigurationName, string remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
    {
    }

    public AuthorityServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
    {
    }

    public AuthorityServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
    {
    }

    public void DeleteUserGroup(string strId)
    {
        base.Channel.DeleteUserGroup(strId);
    }

    public SMART_Authority.Model.UserGroup GetUserGroup(string strId)
    {
        return base.Channel.GetUserGroup(strId);
    }

    public SMART_Authority.Model.UserGroupQueryCondition[] GetQueryConditionListByCon(string strUserGroupId, string strConditionType)
    {
        return base.Channel.GetQueryConditionListByCon(strUserGroupId, strConditionType);
    }

    public SMART_Authority.Model.OrganizationType GetOrgType(string strId)
    {
        return base.Channel.GetOrgType(strId);
    }

    public void MutiAddQueryCondition(string[] arr, string strUserGroupId)
    {
        base.Channel.MutiAddQueryCondition(arr, strUserGroupId);
    }

    public SMART_Authority.Model.Module[] GetModuleListByPreId(string strPreId, string strSubSysId)
    {
        return base.Channel.GetModuleListByPreId(strPreId, strSubSysId);
    }

    public SMART_Authority.Model.Module GetModule(string strId)
    {
        return base.Channel.GetModule(strId);
    }

    public SMART_Authority.Model.Module[] GetModuleList(string strCon)
    {
        return base.Channel.GetModuleList(strCon);
    }

    public SMART_Authority.Model.ActionFunGroup[] GetActionFunGroupList(string strCon)
    {
        return base.Channel.GetActionFunGroupList(strCon);
    }

    public SMART_Authority.Model.Function[] GetFunctionList(string strCon)
    {
        return base.Channel.GetFunctionList(strCon);
    }

    public SMART_Authority.Model.XAction[] GetActionList()
    {
        return base.Channel.GetActionList();
    }

    public SMART_Authority.Model.ActionFun[] GetActionFunListByFunCode(string strFunCode)
    {
        return base.Channel.GetActionFunListByFunCode(strFunCode);
    }

    public SMART_Authority.Model.Organization[] GetOrganizationListByCon(string strCon)
    {
        return base.Channel.GetOrganizationListByCon(strCon);
    }

    public void AddOrganization(SMART_Authority.Model.Organization o)
    {
        base.Channel.AddOrganization(o);
    }

    public void UpdateOrganization(SMART_Authority.Model.Organization o)
    {
        base.Channel.UpdateOrganization(o);
    }

    public void DeleteOrganization(string strId)
    {
        base.Channel.DeleteOrganization(strId);
    }

    public int OrgIsExistLowerLevel(string strOrgId)
    {
        return base.Channel.OrgIsExistLowerLevel(strOrgId);
    }

    public string GetUserPosition(string strUserId)
    {
        return base.Channel.GetUserPosition(strUserId);
    }

    public string GetOrgTypeIdByOrg(string orgId)
    {
        return base.Channel.GetOrgTypeIdByOrg(orgId);
    }

    public SMART_Authority.Model.OrganizationType GetBottomNode()
    {
        return base.Channel.GetBottomNode();
    }

    public SMART_Authority.Model.OrganizationType[] GetOrgTypeList()
    {
        return base.Channel.GetOrgTypeList();
    }

    public SMART_Authority.Model.ActionFun[] GetUserRight(string strUserId, string strSubSysId)
    {
        return base.Channel.GetUserRight(strUserId, strSubSysId);
    }

    public SMART_Authority.Model.OrganizationType[] GetOrganizationTypeListByPreTypeId(string strPreTypeId)
    {
        return base.Channel.GetOrganizationTypeListByPreTypeId(strPreTypeId);
    }

    public SMART_Authority.Model.Organization[] GetOrganizationListByTypeId(string strTypeId)
    {
        return base.Channel.GetOrganizationListByTypeId(strTypeId);
    }

    public SMART_Authority.Model.User[] GetUserByCon(string strOrgId, string strUserCName, string strLoginName)
    {
        return base.Channel.GetUserByCon(strOrgId, strUserCName, strLoginName);
    }

    public SMART_Authority.Model.User GetUserById(string strUserId)
    {
        return base.Channel.GetUserById(strUserId);
    }

    public SMART_Authority.Model.Organization[] GetOrganizationListByPreId(string strPreId)
    {
        return base.Channel.GetOrganizationListByPreId(strPreId);
    }

    public SMART_Authority.Model.Organization GetOrganization(string strOrgId)
    {
        return base.Channel.GetOrganization(strOrgId);
    }

    public SMART_Authority.Model.Organization[] GetOrganizationList()
    {
        return base.Channel.GetOrganizationList();
    }

    public SMART_Authority.Model.User[] GetUserByPosition(string strOrgTypeId, string strOrgId, string strBlackIds, string strWhiteIds)
    {
        return base.Channel.GetUserByPosition(strOrgTypeId, strOrgId, strBlackIds, strWhiteIds);
    }

    public string[] GetUserIdByPosition(string strOrgTypeId, string strOrgId, string strBlackIds, string strWhiteIds)
    {
        return base.Channel.GetUserIdByPosition(strOrgTypeId, strOrgId, strBlackIds, strWhiteIds);
    }

    public SMART_Authority.Model.Position[] GetUserPositionList(string strUserId)
    {
        return base.Channel.GetUserPositionList(strUserId);
    }

    public void UpdateUser(SMART_Authority.Model.User user)
    {
        base.Channel.UpdateUser(user);
    }

    public void UpdateUserAndPos(SMART_Authority.Model.User model, SMART_Authority.Model.Position[] positions)
    {
        base.Channel.UpdateUserAndPos(model, positions);
    }

    public void AddUser(SMART_Authority.Model.User model, string strPs)
    {
        base.Channel.AddUser(model, strPs);
    }

    public string HelloWorld()
    {
        return base.Channel.HelloWorld();
    }

    public SMART_Authority.Model.LogLogin[] GetLogLoginList(string strCon)
    {
        return base.Channel.GetLogLoginList(strCon);
    }

    public SMART_Authority.Model.User[] GetUserNameAndIdByCon(string strOrgId, string strUserCName, string strLoginName)
    {
        return base.Channel.GetUserNameAndIdByCon(strOrgId, strUserCName, strLoginName);
    }

    public SMART_Authority.Model.User[] GetUserInPosition(string strOrgTypeId, string strOrgId)
    {
        return base.Channel.GetUserInPosition(strOrgTypeId, strOrgId);
    }

    public SMART_Authority.Model.User[] GetUserListByUserGroupId(string strGroupId)
    {
        return base.Channel.GetUserListByUserGroupId(strGroupId);
    }

    public SMART_Authority.Model.Organization GetUserPositionName(string strUserId, string strTargetOrgTypeId)
    {
        return base.Channel.GetUserPositionName(strUserId, strTargetOrgTypeId);
    }

    public int GetUserCountByOrgId(string strOrgId)
    {
        return base.Channel.GetUserCountByOrgId(strOrgId);
    }

    public SMART_Authority.Model.UserGroup[] GetUserGroupByCon(string strCon)
    {
        return base.Channel.GetUserGroupByCon(strCon);
    }

    public void SaveGroupRight(string strGroupId, string strModuleId, string strActionFunGroups)
    {
        base.Channel.SaveGroupRight(strGroupId, strModuleId, strActionFunGroups);
    }

    public SMART_Authority.Model.ActionFun[] GetUserGroupRight(string strGroupIds, string strSubSysId)
    {
        return base.Channel.GetUserGroupRight(strGroupIds, strSubSysId);
    }

    public SMART_Authority.Model.User[] GetUserByCondition(string strCon)
    {
        return base.Channel.GetUserByCondition(strCon);
    }

    public SMART_Authority.Model.User[] GetUserByOrgType(string strOrgTypeId)
    {
        return base.Channel.GetUserByOrgType(strOrgTypeId);
    }

    public void AddUserGroup(SMART_Authority.Model.UserGroup ug)
    {
        base.Channel.AddUserGroup(ug);
    }

    public void UpdateUserGroup(SMART_Authority.Model.UserGroup ug)
    {
        base.Channel.UpdateUserGroup(ug);
    }
}
#pragma warning restore 1591
