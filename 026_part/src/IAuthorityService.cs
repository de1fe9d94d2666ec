using System;


[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(ConfigurationName="IAuthorityService")]
public interface IAuthorityService {
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/DeleteUserGroup", ReplyAction="http://tempuri.org/IAuthorityService/DeleteUserGroupResponse")]
    void DeleteUserGroup(string strId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetUserGroup", ReplyAction="http://tempuri.org/IAuthorityService/GetUserGroupResponse")]
    SMART_Authority.Model.UserGroup GetUserGroup(string strId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetQueryConditionListByCon", ReplyAction="http://tempuri.org/IAuthorityService/GetQueryConditionListByConResponse")]
    SMART_Authority.Model.UserGroupQueryCondition[] GetQueryConditionListByCon(string strUserGroupId, string strConditionType);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetOrgType", ReplyAction="http://tempuri.org/IAuthorityService/GetOrgTypeResponse")]
    SMART_Authority.Model.OrganizationType GetOrgType(string strId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/MutiAddQueryCondition", ReplyAction="http://tempuri.org/IAuthorityService/MutiAddQueryConditionResponse")]
    void MutiAddQueryCondition(string[] arr, string strUserGroupId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetModuleListByPreId", ReplyAction="http://tempuri.org/IAuthorityService/GetModuleListByPreIdResponse")]
    SMART_Authority.Model.Module[] GetModuleListByPreId(string strPreId, string strSubSysId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetModule", ReplyAction="http://tempuri.org/IAuthorityService/GetModuleResponse")]
    SMART_Authority.Model.Module GetModule(string strId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetModuleList", ReplyAction="http://tempuri.org/IAuthorityService/GetModuleListResponse")]
    SMART_Authority.Model.Module[] GetModuleList(string strCon);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetActionFunGroupList", ReplyAction="http://tempuri.org/IAuthorityService/GetActionFunGroupListResponse")]
    SMART_Authority.Model.ActionFunGroup[] GetActionFunGroupList(string strCon);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetFunctionList", ReplyAction="http://tempuri.org/IAuthorityService/GetFunctionListResponse")]
    SMART_Authority.Model.Function[] GetFunctionList(string strCon);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetActionList", ReplyAction="http://tempuri.org/IAuthorityService/GetActionListResponse")]
    SMART_Authority.Model.XAction[] GetActionList();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetActionFunListByFunCode", ReplyAction="http://tempuri.org/IAuthorityService/GetActionFunListByFunCodeResponse")]
    SMART_Authority.Model.ActionFun[] GetActionFunListByFunCode(string strFunCode);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetOrganizationListByCon", ReplyAction="http://tempuri.org/IAuthorityService/GetOrganizationListByConResponse")]
    SMART_Authority.Model.Organization[] GetOrganizationListByCon(string strCon);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/AddOrganization", ReplyAction="http://tempuri.org/IAuthorityService/AddOrganizationResponse")]
    void AddOrganization(SMART_Authority.Model.Organization o);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/UpdateOrganization", ReplyAction="http://tempuri.org/IAuthorityService/UpdateOrganizationResponse")]
    void UpdateOrganization(SMART_Authority.Model.Organization o);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/DeleteOrganization", ReplyAction="http://tempuri.org/IAuthorityService/DeleteOrganizationResponse")]
    void DeleteOrganization(string strId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/OrgIsExistLowerLevel", ReplyAction="http://tempuri.org/IAuthorityService/OrgIsExistLowerLevelResponse")]
    int OrgIsExistLowerLevel(string strOrgId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetUserPosition", ReplyAction="http://tempuri.org/IAuthorityService/GetUserPositionResponse")]
    string GetUserPosition(string strUserId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetOrgTypeIdByOrg", ReplyAction="http://tempuri.org/IAuthorityService/GetOrgTypeIdByOrgResponse")]
    string GetOrgTypeIdByOrg(string orgId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetBottomNode", ReplyAction="http://tempuri.org/IAuthorityService/GetBottomNodeResponse")]
    SMART_Authority.Model.OrganizationType GetBottomNode();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetOrgTypeList", ReplyAction="http://tempuri.org/IAuthorityService/GetOrgTypeListResponse")]
    SMART_Authority.Model.OrganizationType[] GetOrgTypeList();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetUserRight", ReplyAction="http://tempuri.org/IAuthorityService/GetUserRightResponse")]
    SMART_Authority.Model.ActionFun[] GetUserRight(string strUserId, string strSubSysId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetOrganizationTypeListByPreTypeId", ReplyAction="http://tempuri.org/IAuthorityService/GetOrganizationTypeListByPreTypeIdResponse")]
    SMART_Authority.Model.OrganizationType[] GetOrganizationTypeListByPreTypeId(string strPreTypeId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetOrganizationListByTypeId", ReplyAction="http://tempuri.org/IAuthorityService/GetOrganizationListByTypeIdResponse")]
    SMART_Authority.Model.Organization[] GetOrganizationListByTypeId(string strTypeId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetUserByCon", ReplyAction="http://tempuri.org/IAuthorityService/GetUserByConResponse")]
    SMART_Authority.Model.User[] GetUserByCon(string strOrgId, string strUserCName, string strLoginName);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetUserById", ReplyAction="http://tempuri.org/IAuthorityService/GetUserByIdResponse")]
    SMART_Authority.Model.User GetUserById(string strUserId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetOrganizationListByPreId", ReplyAction="http://tempuri.org/IAuthorityService/GetOrganizationListByPreIdResponse")]
    SMART_Authority.Model.Organization[] GetOrganizationListByPreId(string strPreId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetOrganization", ReplyAction="http://tempuri.org/IAuthorityService/GetOrganizationResponse")]
    SMART_Authority.Model.Organization GetOrganization(string strOrgId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetOrganizationList", ReplyAction="http://tempuri.org/IAuthorityService/GetOrganizationListResponse")]
    SMART_Authority.Model.Organization[] GetOrganizationList();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetUserByPosition", ReplyAction="http://tempuri.org/IAuthorityService/GetUserByPositionResponse")]
    SMART_Authority.Model.User[] GetUserByPosition(string strOrgTypeId, string strOrgId, string strBlackIds, string strWhiteIds);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetUserIdByPosition", ReplyAction="http://tempuri.org/IAuthorityService/GetUserIdByPositionResponse")]
    string[] GetUserIdByPosition(string strOrgTypeId, string strOrgId, string strBlackIds, string strWhiteIds);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetUserPositionList", ReplyAction="http://tempuri.org/IAuthorityService/GetUserPositionListResponse")]
    SMART_Authority.Model.Position[] GetUserPositionList(string strUserId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/UpdateUser", ReplyAction="http://tempuri.org/IAuthorityService/UpdateUserResponse")]
    void UpdateUser(SMART_Authority.Model.User user);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/UpdateUserAndPos", ReplyAction="http://tempuri.org/IAuthorityService/UpdateUserAndPosResponse")]
    void UpdateUserAndPos(SMART_Authority.Model.User model, SMART_Authority.Model.Position[] positions);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/AddUser", ReplyAction="http://tempuri.org/IAuthorityService/AddUserResponse")]
    void AddUser(SMART_Authority.Model.User model, string strPs);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/HelloWorld", ReplyAction="http://tempuri.org/IAuthorityService/HelloWorldResponse")]
    string HelloWorld();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetLogLoginList", ReplyAction="http://tempuri.org/IAuthorityService/GetLogLoginListResponse")]
    SMART_Authority.Model.LogLogin[] GetLogLoginList(string strCon);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetUserNameAndIdByCon", ReplyAction="http://tempuri.org/IAuthorityService/GetUserNameAndIdByConResponse")]
    SMART_Authority.Model.User[] GetUserNameAndIdByCon(string strOrgId, string strUserCName, string strLoginName);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetUserInPosition", ReplyAction="http://tempuri.org/IAuthorityService/GetUserInPositionResponse")]
    SMART_Authority.Model.User[] GetUserInPosition(string strOrgTypeId, string strOrgId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetUserListByUserGroupId", ReplyAction="http://tempuri.org/IAuthorityService/GetUserListByUserGroupIdResponse")]
    SMART_Authority.Model.User[] GetUserListByUserGroupId(string strGroupId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetUserPositionName", ReplyAction="http://tempuri.org/IAuthorityService/GetUserPositionNameResponse")]
    SMART_Authority.Model.Organization GetUserPositionName(string strUserId, string strTargetOrgTypeId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetUserCountByOrgId", ReplyAction="http://tempuri.org/IAuthorityService/GetUserCountByOrgIdResponse")]
    int GetUserCountByOrgId(string strOrgId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetUserGroupByCon", ReplyAction="http://tempuri.org/IAuthorityService/GetUserGroupByConResponse")]
    SMART_Authority.Model.UserGroup[] GetUserGroupByCon(string strCon);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/SaveGroupRight", ReplyAction="http://tempuri.org/IAuthorityService/SaveGroupRightResponse")]
    void SaveGroupRight(string strGroupId, string strModuleId, string strActionFunGroups);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetUserGroupRight", ReplyAction="http://tempuri.org/IAuthorityService/GetUserGroupRightResponse")]
    SMART_Authority.Model.ActionFun[] GetUserGroupRight(string strGroupIds, string strSubSysId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetUserByCondition", ReplyAction="http://tempuri.org/IAuthorityService/GetUserByConditionResponse")]
    SMART_Authority.Model.User[] GetUserByCondition(string strCon);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/GetUserByOrgType", ReplyAction="http://tempuri.org/IAuthorityService/GetUserByOrgTypeResponse")]
    SMART_Authority.Model.User[] GetUserByOrgType(string strOrgTypeId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/AddUserGroup", ReplyAction="http://tempuri.org/IAuthorityService/AddUserGroupResponse")]
    void AddUserGroup(SMART_Authority.Model.UserGroup ug);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAuthorityService/UpdateUserGroup", ReplyAction="http://tempuri.org/IAuthorityService/UpdateUserGroupResponse")]
    void UpdateUserGroup(SMART_Authority.Model.UserGroup ug);
}
