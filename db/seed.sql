USE authority;

-- The authority stand-in's starting rows: the organisation types, the root organisation, the
-- administrator (admin / 111111) in the root organisation, subsystem 0005's modules, functions and
-- rights (every code the pages check), and the administrators group holding them all.
INSERT INTO OrganizationType (ID, CName, PreTypeID, Picture) VALUES (1, '总公司', 0, ''), (2, '部门', 3, ''), (3, '分公司', 1, '');
INSERT INTO Organization (ID, CName, EName, ShortName, PreID, TypeID, SortHeight, IsActive, DeleteFlag) VALUES (1, '总公司', '', '总公司', 0, 1, 0, 1, 0);
INSERT INTO Users (ID, LoginName, Password, UserCName, UserEName, Sex, IsActive, DeleteFlag) VALUES (1, 'admin', '96E79218965EB72C92A549DD5A330112', '张三', 'admin', 'M', 1, 0);
INSERT INTO UserPosition (UserID, OrganizationID, OrganizationType) VALUES (1, 1, 1);
INSERT INTO UserGroup (ID, CName, EName, Remark, BelongToOrgId, IsActive, DeleteFlag) VALUES (1, '系统管理员', 'Administrators', '', 'ALL', 1, 0);
INSERT INTO UserGroupQueryCondition (UserGroupID, ConditionType, ConditionValue) VALUES (1, '1', '1');
INSERT INTO XAction (ActionCode, CName) VALUES ('SEE', '查看');
INSERT INTO Module (ID, CName, PreID, SubSysID) VALUES (1, '系统管理', 0, '0005'), (2, '培训管理', 0, '0005'), (3, '考试管理', 0, '0005'), (4, '知识管理', 0, '0005'), (5, '能力与证书', 0, '0005'), (6, '调查管理', 0, '0005'), (7, '统计报表', 0, '0005');
INSERT INTO Functions (FunCode, CName, PreID, ModuleID) VALUES
    ('LMSOrg', '机构管理', 0, 1),
    ('LMSUserGroup', '用户组管理', 0, 1),
    ('LMSUserGroupRight', '用户组权限', 0, 1),
    ('LMSUser', '用户管理', 0, 1),
    ('UserInfoList', '员工信息', 0, 1),
    ('LoginLog', '登录日志', 0, 1),
    ('Timelimit', '登录时间限制', 0, 1),
    ('UserTimeLimit', '学员学时限制', 0, 1),
    ('Affiche', '公告管理', 0, 1),
    ('Course', '课程管理', 0, 2),
    ('CourseType', '课程分类', 0, 2),
    ('PublicCourse', '公共课程', 0, 2),
    ('DIYCourse', '自建课程', 0, 2),
    ('CourseToOrg', '课程分配', 0, 2),
    ('ApprovalCourse', '课程审批', 0, 2),
    ('Plan', '培训计划', 0, 2),
    ('PlanType', '计划分类', 0, 2),
    ('ApprovalPlan', '计划审批', 0, 2),
    ('UrgePlan', '计划催办', 0, 2),
    ('StudyNote', '学习笔记', 0, 2),
    ('Programming', '培训规划', 0, 2),
    ('ExamQuestion', '试题管理', 0, 3),
    ('ExemOptionsSetting', '考试设置', 0, 3),
    ('AloneExamSetLFRM', '单独考试', 0, 3),
    ('MarkMessage', '阅卷管理', 0, 3),
    ('MarkInTo', '成绩查询', 0, 3),
    ('AdminLockUserMark', '成绩锁定', 0, 3),
    ('LockOldExam', '历史考试', 0, 3),
    ('JobExam', '作业管理', 0, 3),
    ('JobMarkMessage', '作业批阅', 0, 3),
    ('HomeWorkMessage', '作业信息', 0, 3),
    ('GradeManage', '等级管理', 0, 3),
    ('AbleExamReportLFRM', '能力考试报表', 0, 3),
    ('ExamPassRateLFRM', '考试通过率', 0, 3),
    ('KnowledgeManage_E', '知识管理', 0, 4),
    ('KnowledgeClassManage_E', '知识分类', 0, 4),
    ('KnowledgeTransfer_E', '知识转移', 0, 4),
    ('QuestionsManage_Admin', '问答管理', 0, 4),
    ('KnowledgeClassReport', '知识分类统计', 0, 4),
    ('Ability', '能力管理', 0, 5),
    ('AbilityType', '能力分类', 0, 5),
    ('AbilityStatistics', '能力统计', 0, 5),
    ('License', '证书管理', 0, 5),
    ('ApprovalLicense', '证书审批', 0, 5),
    ('LicenseStatistics', '证书统计', 0, 5),
    ('UrgeLicense', '证书催办', 0, 5),
    ('StaffContrast', '员工对比', 0, 5),
    ('SurveyManagement', '调查管理', 0, 6),
    ('SurveyAdd', '新增调查', 0, 6),
    ('SurveyStatistics', '调查统计', 0, 6),
    ('Report', '报表', 0, 7),
    ('GeneralStatistics', '综合统计', 0, 7),
    ('CourseStudyInfo', '课程学习情况', 0, 7),
    ('OrgStudyMonth', '机构月度学习', 0, 7),
    ('OrgUser', '机构人员统计', 0, 7),
    ('UserPerformance', '员工绩效', 0, 7),
    ('UserLogStatistics', '用户日志统计', 0, 7),
    ('GoodUser', '优秀学员', 0, 7),
    ('HotCourse', '热门课程', 0, 7),
    ('ProgrammingStatistics', '规划统计', 0, 7);
INSERT INTO ActionFun (ActionFunCode, FunCode, ActionCode) SELECT CONCAT(FunCode, 'SEE'), FunCode, 'SEE' FROM Functions;
INSERT INTO ActionFunGroup (ActionFunCode, GroupID, ModuleID) SELECT CONCAT(FunCode, 'SEE'), 1, ModuleID FROM Functions;

-- back to the application database for the rows that follow
USE lms;
