<%@ Page Language="C#" Inherits="Left" %>
<%@ Register Src="~/UserControls/MyLicense.ascx" TagName="MyLicense" TagPrefix="uc" %>
<%@ Register Src="~/UserControls/MyCareer.ascx" TagName="MyCareer" TagPrefix="uc" %>
<%@ Register Src="~/UserControls/MyKnowledge.ascx" TagName="MyKnowledge" TagPrefix="uc" %>
<%@ Register Src="~/UserControls/MyAbility.ascx" TagName="MyAbility" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>菜单</title>
</head>
<body>
    <form id="form1" runat="server">
    <asp:Image ID="imgPhoto" runat="server" AlternateText="照片" Width="80" /><br />
    姓名：<asp:Label ID="lblName" runat="server"></asp:Label><br />
    岗位：<asp:Label ID="lblPosition" runat="server"></asp:Label>
    <uc:MyLicense ID="MyLicense1" runat="server" />
    <uc:MyCareer ID="MyCareer1" runat="server" />
    <uc:MyKnowledge ID="MyKnowledge1" runat="server" />
    <uc:MyAbility ID="MyAbility1" runat="server" />
    <% if (intSysOne > 0) { %>
    <h4>在线学习</h4>
    <% if (intC0 == 1) { %>
    <b>课程管理</b>
    <ul>
        <% if (intC1 == 1) { %><li><a href="/Course/CourseTypeLFRM.aspx" target="main">课程分类</a></li><% } %>
        <% if (intC2 == 1) { %><li><a href="/Course/CourseLFRM.aspx" target="main">课程维护</a></li><% } %>
        <% if (intC3 == 1) { %><li><a href="/Course/ApprovalCourse.aspx" target="main">选修课审批</a></li><% } %>
    </ul>
    <% } %>
    <% if (intL0 == 1) { %>
    <b>证书管理</b>
    <ul>
        <% if (intL2 == 1) { %><li><a href="/Career/ApprovalLicense.aspx" target="main">证书审批</a></li><% } %>
    </ul>
    <% } %>
    <% if (intPl0 == 1) { %>
    <b>培训计划</b>
    <ul>
        <% if (intPl1 == 1) { %><li><a href="/Plan/PlanTypeLFRM.aspx" target="main">计划分类</a></li><% } %>
        <% if (intPl2 == 1) { %><li><a href="/Plan/PlanLFRM.aspx" target="main">计划维护</a></li><% } %>
        <% if (intPl3 == 1) { %><li><a href="/Plan/ApprovalPlan.aspx" target="main">计划审批</a></li><% } %>
    </ul>
    <% } %>
    <% if (intM0 == 1) { %>
    <b>知识管理</b>
    <ul>
        <% if (intM1 == 1) { %><li><a href="/Knowledge/KnowledgeManage_E.aspx" target="main">企业知识</a></li><% } %>
        <% if (intM2 == 1) { %><li><a href="/Knowledge/QuestionsManage_Admin.aspx" target="main">问题管理</a></li><% } %>
        <% if (intM3 == 1) { %><li><a href="/Knowledge/GradeManage.aspx" target="main">等级设置</a></li><% } %>
        <% if (intM4 == 1) { %><li><a href="/Knowledge/KnowledgeClassManage_E.aspx" target="main">知识分类</a></li><% } %>
        <% if (intM5 == 1) { %><li><a href="/Knowledge/KnowledgeTransfer_E.aspx" target="main">知识转化</a></li><% } %>
    </ul>
    <% } %>
    <% if (intU0 == 1) { %>
    <b>催办</b>
    <ul>
        <% if (intU1 == 1) { %><li><a href="/SysManage/UrgeLicense.aspx" target="main">证书催办</a></li><% } %>
        <% if (intU2 == 1) { %><li><a href="/SysManage/UrgePlan.aspx" target="main">计划催办</a></li><% } %>
    </ul>
    <% } %>
    <% if (intE0 == 1) { %>
    <b>考试管理</b>
    <ul>
        <% if (intE1 == 1) { %><li><a href="/Exam/ExamQuestionLFRM.aspx" target="main">题库维护</a></li><% } %>
        <% if (intE2 == 1) { %><li><a href="/Exam/ExemOptionsSettingLFRM.aspx" target="main">考试设置</a></li><% } %>
        <% if (intE3 == 1) { %><li><a href="/Exam/AloneExamSetLFRM.aspx" target="main">单独考试</a></li><% } %>
        <% if (intE4 == 1) { %><li><a href="/Exam/ExamMarkLFRM.aspx" target="main">阅卷</a></li><% } %>
        <% if (intE5 == 1) { %><li><a href="/Exam/LockOldExamLFRM.aspx" target="main">历史考试</a></li><% } %>
        <% if (intE6 == 1) { %><li><a href="/Exam/HomeWorkLFRM.aspx" target="main">作业批改</a></li><% } %>
        <% if (intE7 == 1) { %><li><a href="/Exam/JobExamLFRM.aspx" target="main">面试考试</a></li><% } %>
        <% if (intE8 == 1) { %><li><a href="/Exam/ShowJobUserLFRM.aspx" target="main">面试阅卷</a></li><% } %>
    </ul>
    <% } %>
    <% if (intS0 == 1 && numOne == "1") { %>
    <b>问卷调查</b>
    <ul>
        <% if (intS1 == 1) { %><li><a href="/Survey/SurveyAdd.aspx" target="main">新建问卷</a></li><% } %>
        <% if (intS2 == 1) { %><li><a href="/Survey/SurveyManagement.aspx" target="main">问卷管理</a></li><% } %>
    </ul>
    <% } %>
    <% } %>
    <% if (intSysTwo > 0) { %>
    <h4>公告与时间限制</h4>
    <% if (intAc0 == 1) { %>
    <b>公告</b>
    <ul>
        <% if (intAc1 == 1) { %><li><a href="/SysManage/AfficheLFRM.aspx" target="main">公告管理</a></li><% } %>
    </ul>
    <% } %>
    <% if (intT0 == 1 && numTwo == "1") { %>
    <b>时间限制</b>
    <ul>
        <% if (intT2 == 1) { %><li><a href="/SysManage/UserTimeLimit.aspx" target="main">不受时间限制的用户</a></li><% } %>
    </ul>
    <% } %>
    <% } %>
    <% if (intSysThree > 0) { %>
    <h4>统计报表</h4>
    <% if (intX0 == 1) { %>
    <b>统计分析</b>
    <ul>
        <% if (intX4 == 1) { %><li><a href="/Exam/MarkInToLFRM.aspx" target="main">考试成绩</a></li><% } %>
        <% if (intX5 == 1) { %><li><a href="/Exam/ExamPassRateLFRM.aspx" target="main">考试通过率</a></li><% } %>
        <% if (intX6 == 1) { %><li><a href="/Exam/AbleExamReportLFRM.aspx" target="main">能力考试报表</a></li><% } %>
        <% if (intX7 == 1) { %><li><a href="/Exam/AdminLockUserMark.aspx" target="main">面试成绩</a></li><% } %>
        <% if (intX9 == 1) { %><li><a href="/Repoort/GeneralStatistics.aspx" target="main">综合统计</a></li><% } %>
        <% if (intX10 == 1) { %><li><a href="/SysManage/StaffContrast.aspx" target="main">员工对比</a></li><% } %>
    </ul>
    <% } %>
    <% if (intK0 == 1) { %>
    <b>知识报表</b>
    <ul>
        <% if (intK1 == 1) { %><li><a href="/Knowledge/Report.aspx" target="main">知识统计</a></li><% } %>
        <% if (intK2 == 1) { %><li><a href="/Knowledge/KnowledgeClassReport.aspx" target="main">知识分类统计</a></li><% } %>
    </ul>
    <% } %>
    <% if (intUc0 == 1) { %>
    <b>用户日志</b>
    <ul>
        <% if (intUc1 == 1) { %><li><a href="/SysManage/loginLog.aspx" target="main">登录日志</a></li><% } %>
    </ul>
    <% } %>
    <% } %>
    </form>
</body>
</html>
