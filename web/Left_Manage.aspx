<%@ Page Language="C#" Inherits="Left_Manage" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>培训管理员菜单</title>
</head>
<body>
    <form id="form1" runat="server">
    <asp:Label ID="lblT" runat="server"></asp:Label>
    <a href="/adminframe_new.aspx" target="main">管理首页</a>
    <% if (intSM == 1) { %>
    <h4>培训管理</h4>
    <% if (intSM_A0 == 1) { %>
    <b>培训项目</b>
    <ul>
        <% if (intSM_A1 == 1) { %><li><a href="/Survey/SurveyManagement.aspx" target="main">培训项目维护</a></li><% } %>
        <% if (intSM_A2 == 1) { %><li><a href="/Course/SelectOrgCourse.aspx" target="main">培训项目报名单位</a></li><% } %>
        <% if (intSM_A3 == 1) { %><li><a href="/Course/ApprovalCourse.aspx" target="main">报名审批</a></li><% } %>
    </ul>
    <% } %>
    <% if (intSM_B0 == 1) { %>
    <b>培训计划</b>
    <ul>
        <% if (intSM_B1 == 1) { %><li><a href="/Plan/PlanLFRM.aspx" target="main">培训计划维护</a></li><% } %>
        <% if (intSM_B2 == 1) { %><li><a href="/Plan/ApprovalPlan.aspx" target="main">培训计划审批</a></li><% } %>
    </ul>
    <% } %>
    <% if (intSM_C0 == 1) { %>
    <b>培训资料</b>
    <ul>
        <% if (intSM_C1 == 1) { %><li><a href="/Repoort/OrgStudyMonth.aspx" target="main">培训资料管理</a></li><% } %>
    </ul>
    <% } %>
    <% if (intSM_D0 == 1) { %>
    <b>培训统计</b>
    <ul>
        <% if (intSM_D2 == 1) { %><li><a href="/Repoort/CourseStudyInfo.aspx" target="main">培训课程统计</a></li><% } %>
    </ul>
    <% } %>
    <% } %>
    <% if (intEM == 1) { %>
    <h4>在线考试</h4>
    <% if (intEM_A0 == 1) { %>
    <b>考试题库</b>
    <ul>
        <% if (intEM_A1 == 1) { %><li><a href="/Exam/ExamQuestionLFRM.aspx" target="main">题库维护</a></li><% } %>
    </ul>
    <% } %>
    <% if (intEM_B0 == 1) { %>
    <b>考试设置</b>
    <ul>
        <% if (intEM_B1 == 1) { %><li><a href="/Exam/ExemOptionsSettingLFRM.aspx" target="main">考试选项</a></li><% } %>
        <% if (intEM_B2 == 1) { %><li><a href="/Exam/AloneExamSetLFRM.aspx" target="main">单独考试</a></li><% } %>
        <% if (intEM_B3 == 1) { %><li><a href="/Exam/ExamMarkLFRM.aspx" target="main">成绩通知</a></li><% } %>
    </ul>
    <% } %>
    <% if (intEM_C0 == 1) { %>
    <b>考试统计</b>
    <ul>
        <% if (intEM_C1 == 1) { %><li><a href="/Exam/MarkInToLFRM.aspx" target="main">考试成绩</a></li><% } %>
    </ul>
    <% } %>
    <% } %>
    <% if (intBM == 1) { %>
    <h4>知识管理</h4>
    <% if (intBM_A0 == 1) { %>
    <b>课程与专业</b>
    <ul>
        <% if (intBM_A2 == 1) { %><li><a href="/Course/DIYCoursePreview.aspx" target="main">自建课程</a></li><% } %>
    </ul>
    <% } %>
    <% if (intBM_B0 == 1) { %>
    <b>知识维护</b>
    <ul>
        <% if (intBM_B1 == 1) { %><li><a href="/Course/CourseLFRM.aspx" target="main">课件维护</a></li><% } %>
        <% if (intBM_B2 == 1) { %><li><a href="/Exam/ExamQuestionLFRM.aspx" target="main">自建试题</a></li><% } %>
        <% if (intBM_B3 == 1) { %><li><a href="/Knowledge/KnowledgeManage_E.aspx" target="main">知识管理</a></li><% } %>
        <% if (intBM_B4 == 1) { %><li><a href="/Knowledge/KnowledgeTransfer_E.aspx" target="main">知识转授</a></li><% } %>
    </ul>
    <% } %>
    <% if (intBM_C0 == 1) { %>
    <b>课程专业配置</b>
    <ul>
        <% if (intBM_C1 == 1) { %><li><a href="/Course/CourseTypeLFRM.aspx" target="main">课件类别设置</a></li><% } %>
        <% if (intBM_C2 == 1) { %><li><a href="/Plan/PlanTypeLFRM.aspx" target="main">培训类别设置</a></li><% } %>
        <% if (intBM_C3 == 1) { %><li><a href="/Knowledge/GradeManage.aspx" target="main">职工等级设置</a></li><% } %>
        <% if (intBM_C4 == 1) { %><li><a href="/Knowledge/KnowledgeClassManage_E.aspx" target="main">专业维护</a></li><% } %>
    </ul>
    <% } %>
    <% } %>
    <% if (intUM == 1) { %>
    <h4>用户管理</h4>
    <% if (intUM_A0 == 1) { %>
    <b>员工管理</b>
    <ul>
        <% if (intUM_A1 == 1) { %><li><a href="/UserInfo/userEFRM.aspx" target="main">添加员工</a></li><% } %>
        <% if (intUM_A2 == 1) { %><li><a href="/UserInfo/UserInfoList.aspx" target="main">员工列表</a></li><% } %>
    </ul>
    <% } %>
    <% } %>
    <% if (intRM == 1) { %>
    <h4>统计报表</h4>
    <% if (intRM_A0 == 1) { %>
    <b>学习记录</b>
    <ul>
        <% if (intRM_A1 == 1) { %><li><a href="/Repoort/CourseStudyInfo.aspx" target="main">课程学习情况</a></li><% } %>
        <% if (intRM_A2 == 1) { %><li><a href="/Exam/MarkInToLFRM.aspx" target="main">考试成绩</a></li><% } %>
        <% if (intRM_A4 == 1) { %><li><a href="/Repoort/GeneralStatistics.aspx" target="main">个人学习记录</a></li><% } %>
    </ul>
    <% } %>
    <% if (intRM_B0 == 1) { %>
    <b>统计查询</b>
    <ul>
        <% if (intRM_B1 == 1) { %><li><a href="/Repoort/OrgStudyMonth.aspx" target="main">按月统计</a></li><% } %>
        <% if (intRM_B3 == 1) { %><li><a href="/SysManage/loginLog.aspx" target="main">访问日志</a></li><% } %>
        <% if (intRM_B4 == 1) { %><li><a href="/Repoort/OrgUser.aspx" target="main">单位学习记录</a></li><% } %>
    </ul>
    <% } %>
    <% if (intRM_C0 == 1) { %>
    <b>统计分析</b>
    <ul>
        <% if (intRM_C1 == 1) { %><li><a href="/Repoort/LearnTimeLFRM.aspx" target="main">优秀学员</a></li><% } %>
        <% if (intRM_C2 == 1) { %><li><a href="/Repoort/CourseDegree.aspx" target="main">热门课程</a></li><% } %>
    </ul>
    <% } %>
    <% } %>
    <% if (intAM == 1) { %>
    <h4>调研</h4>
    <% if (intAM_A0 == 1) { %>
    <b>调研</b>
    <ul>
        <% if (intAM_A1 == 1) { %><li><a href="/Survey/SurveyManagement.aspx" target="main">调研管理</a></li><% } %>
    </ul>
    <% } %>
    <% } %>
    <% if (intSysM == 1) { %>
    <h4>系统管理</h4>
    <% if (intSysM_A0 == 1) { %>
    <b>单位管理</b>
    <ul>
        <% if (intSysM_A1 == 1) { %><li><a href="/Authority/OrganizationFrame.aspx" target="main">单位列表</a></li><% } %>
    </ul>
    <% } %>
    <% if (intSysM_B0 == 1) { %>
    <b>管理员管理</b>
    <ul>
        <% if (intSysM_B1 == 1) { %><li><a href="/UserInfo/UserLFRM.aspx" target="main">管理员列表</a></li><% } %>
    </ul>
    <% } %>
    <% if (intSysM_C0 == 1) { %>
    <b>权限管理</b>
    <ul>
        <% if (intSysM_C1 == 1) { %><li><a href="/Authority/UserGroupLFRM.aspx" target="main">用户组管理</a></li><% } %>
        <% if (intSysM_C2 == 1) { %><li><a href="/Authority/UserGroupFrame.aspx" target="main">组权限管理</a></li><% } %>
    </ul>
    <% } %>
    <% } %>
    </form>
</body>
</html>
