<%@ Page Language="C#" Inherits="ASP.Left_User" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>学员菜单</title>
</head>
<body>
    <form id="form1" runat="server">
    <asp:Label ID="lblT" runat="server"></asp:Label>
    <a href="/manframe_new.aspx" target="main">系统首页</a>
    <a href="/Left.aspx">我的档案</a>
    <a href="/left_new.aspx">学习概况</a>
    <h4>我的学习</h4>
    <ul>
        <li><a href="/Course/LearnMyCourse.aspx" target="main">开始学习</a></li>
        <li><a href="/Course/ApplyCourseLFRM.aspx" target="main">选修课程</a></li>
        <li><a href="/Course/MyCourse.aspx" target="main">选修课成绩</a></li>
        <li><a href="/Learn/StudyNotesInfo.aspx" target="main">我的笔记</a></li>
        <li><a href="/Repoort/CourseDegree.aspx" target="main">课程排行榜</a></li>
    </ul>
    <h4>我的计划</h4>
    <ul>
        <li><a href="/Plan/PlanIntro.aspx" target="main">学习计划</a></li>
        <li><a href="/Plan/PersonalPlans.aspx" target="main">参与的计划</a></li>
        <li><a href="/Plan/ApplyPlanLFRM.aspx" target="main">申请计划</a></li>
        <li><a href="/Plan/MyCompletePlan.aspx" target="main">已完成的计划</a></li>
        <li><a href="/Career/EnterLicense.aspx?userid=<%= new LMS.SysAccess(User.Identity.Name).UserId %>&amp;postid=<%= new LMS.SysAccess(User.Identity.Name).Position %>" target="main">考取证书</a></li>
    </ul>
    <h4>我的考试</h4>
    <ul>
        <li><a href="/Exam/ExamInToLFRM.aspx" target="main">参加考试</a></li>
        <li><a href="/Exam/JoinPlanHomeWorkLFRM.aspx" target="main">计划作业</a></li>
        <li><a href="/Exam/ExerciseInToLFRM.aspx" target="main">在线练习</a></li>
        <li><a href="/Exam/UserMarkInToLFRM.aspx" target="main">我的成绩</a></li>
    </ul>
    <h4>我的知识库</h4>
    <ul>
        <li><a href="/Knowledge/KnowledgeList.aspx" target="main">知识库</a></li>
        <li><a href="/Knowledge/KnowledgeManage_P.aspx" target="main">我的知识</a></li>
        <li><a href="/Knowledge/KnowledgeClassManage_P.aspx" target="main">知识类别</a></li>
        <li><a href="/Knowledge/QuestionsManage.aspx" target="main">我的问题</a></li>
    </ul>
    <h4>个人中心</h4>
    <ul>
        <li><a href="/Remind/RemindInfo.aspx" target="main">日程提醒</a></li>
        <li><a href="/Survey/SurveyAnswers.aspx" target="main">问卷调查</a></li>
        <li><a href="/SysManage/AfficheSelect.aspx" target="main">公告</a></li>
        <li><a href="/UserInfo/UserUpdata.aspx" target="main">修改信息</a></li>
        <li><a href="/UserInfo/UserInfoUpdata.aspx" target="main">密码修改</a></li>
        <li><a href="/Usercenter/GetBackPWDEFRM.aspx" target="main">密码提示问题</a></li>
    </ul>
    </form>
</body>
</html>
