<%@ Page Language="C#" Inherits="Top" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>培训系统</title>
    <script type="text/javascript">
        // 切换角色：学员、培训管理员（1）、系统管理员（SA）各有自己的左侧菜单和首页。
        function ChangeRole(v) {
            var left = "/left_user.aspx";
            var main = "/manframe_new.aspx";
            if (v == "1") {
                left = "/Left_Manage.aspx";
                main = "/adminframe_new.aspx";
            }
            else if (v == "SA") {
                left = "/Header.aspx";
                main = "/adminframe_new.aspx";
            }
            parent.frames["left"].location.href = left;
            parent.frames["main"].location.href = main;
        }

        // 帐号已在别处登录：提示后回到登录页。
        function LoginElsewhere() {
            alert("您的帐号已在别处登录，请重新登录！");
            window.top.location.href = "/elogin.aspx";
        }

        // 向服务器取本用户当前的令牌，与登录时的令牌不同则已在别处登录。
        function CheckToken() {
            var xhr = new XMLHttpRequest();
            xhr.open("GET", "/CheckToken.aspx?userid=" + encodeURIComponent(document.getElementById("hideUserId").value) + "&t=" + new Date().getTime(), true);
            xhr.onreadystatechange = function () {
                if (xhr.readyState == 4 && xhr.status == 200 && xhr.responseText.replace(/\s+$/, "") != document.getElementById("hideKey").value) {
                    LoginElsewhere();
                }
            };
            xhr.send(null);
        }

        // 本浏览器里的令牌 Cookie 被另一次登录改写，则已在别处登录。
        function CheckCookieToken() {
            var m = document.cookie.match(/(?:^|;\s*)Token=([^;]*)/);
            if ((m ? m[1] : "") != document.getElementById("hideKey").value) {
                LoginElsewhere();
            }
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <div>
        <b>培训系统</b>
        欢迎您，<asp:Label ID="lblUser" runat="server"></asp:Label>
        <asp:Label ID="lblUserId" runat="server"></asp:Label>
        <asp:Label ID="lblKey" runat="server"></asp:Label>
        <asp:HiddenField ID="hideUserId" runat="server" />
        <asp:HiddenField ID="hideKey" runat="server" />
        角色：<asp:DropDownList ID="ddlRole" runat="server">
            <asp:ListItem Text="学员" Value="0" />
            <asp:ListItem Text="培训管理员" Value="1" Selected="True" />
            <asp:ListItem Text="系统管理员" Value="SA" />
        </asp:DropDownList>
        <asp:LinkButton ID="lbtnLogOff" runat="server" OnClick="lbtnLogOff_Click">注销</asp:LinkButton>
    </div>
    <% if (intSM == 1) { %>
    <div><b>培训管理</b>：
        <% if (intSM_A0 == 1) { %>[培训项目]
            <% if (intSM_A1 == 1) { %><a href="/Survey/SurveyManagement.aspx" target="main">培训项目维护</a><% } %>
            <% if (intSM_A2 == 1) { %><a href="/Course/SelectOrgCourse.aspx" target="main">培训项目报名单位</a><% } %>
            <% if (intSM_A3 == 1) { %><a href="/Course/ApprovalCourse.aspx" target="main">报名审批</a><% } %>
        <% } %>
        <% if (intSM_B0 == 1) { %>[培训计划]
            <% if (intSM_B1 == 1) { %><a href="/Plan/PlanLFRM.aspx" target="main">培训计划维护</a><% } %>
            <% if (intSM_B2 == 1) { %><a href="/Plan/ApprovalPlan.aspx" target="main">培训计划审批</a><% } %>
        <% } %>
        <% if (intSM_C0 == 1) { %>[培训资料]
            <% if (intSM_C1 == 1) { %><a href="/Repoort/OrgStudyMonth.aspx" target="main">培训资料管理</a><% } %>
        <% } %>
        <% if (intSM_D0 == 1) { %>[培训统计]
            <% if (intSM_D2 == 1) { %><a href="/Repoort/CourseStudyInfo.aspx" target="main">培训课程统计</a><% } %>
        <% } %>
    </div>
    <% } %>
    <% if (intEM == 1) { %>
    <div><b>在线考试</b>：
        <% if (intEM_A0 == 1) { %>[考试题库]
            <% if (intEM_A1 == 1) { %><a href="/Exam/ExamQuestionLFRM.aspx" target="main">题库维护</a><% } %>
        <% } %>
        <% if (intEM_B0 == 1) { %>[考试设置]
            <% if (intEM_B1 == 1) { %><a href="/Exam/ExemOptionsSettingLFRM.aspx" target="main">考试选项</a><% } %>
            <% if (intEM_B2 == 1) { %><a href="/Exam/AloneExamSetLFRM.aspx" target="main">单独考试</a><% } %>
            <% if (intEM_B3 == 1) { %><a href="/Exam/ExamMarkLFRM.aspx" target="main">成绩通知</a><% } %>
        <% } %>
        <% if (intEM_C0 == 1) { %>[考试统计]
            <% if (intEM_C1 == 1) { %><a href="/Exam/MarkInToLFRM.aspx" target="main">考试成绩</a><% } %>
        <% } %>
    </div>
    <% } %>
    <% if (intBM == 1) { %>
    <div><b>知识管理</b>：
        <% if (intBM_A0 == 1) { %>[课程与专业]
            <% if (intBM_A2 == 1) { %><a href="/Course/DIYCoursePreview.aspx" target="main">自建课程</a><% } %>
        <% } %>
        <% if (intBM_B0 == 1) { %>[知识维护]
            <% if (intBM_B1 == 1) { %><a href="/Course/CourseLFRM.aspx" target="main">课件维护</a><% } %>
            <% if (intBM_B2 == 1) { %><a href="/Exam/ExamQuestionLFRM.aspx" target="main">自建试题</a><% } %>
            <% if (intBM_B3 == 1) { %><a href="/Knowledge/KnowledgeManage_E.aspx" target="main">知识管理</a><% } %>
            <% if (intBM_B4 == 1) { %><a href="/Knowledge/KnowledgeTransfer_E.aspx" target="main">知识转授</a><% } %>
        <% } %>
        <% if (intBM_C0 == 1) { %>[课程专业配置]
            <% if (intBM_C1 == 1) { %><a href="/Course/CourseTypeLFRM.aspx" target="main">课件类别设置</a><% } %>
            <% if (intBM_C2 == 1) { %><a href="/Plan/PlanTypeLFRM.aspx" target="main">培训类别设置</a><% } %>
            <% if (intBM_C3 == 1) { %><a href="/Knowledge/GradeManage.aspx" target="main">职工等级设置</a><% } %>
            <% if (intBM_C4 == 1) { %><a href="/Knowledge/KnowledgeClassManage_E.aspx" target="main">专业维护</a><% } %>
        <% } %>
    </div>
    <% } %>
    <% if (intUM == 1) { %>
    <div><b>用户管理</b>：
        <% if (intUM_A0 == 1) { %>[员工管理]
            <% if (intUM_A1 == 1) { %><a href="/UserInfo/userEFRM.aspx" target="main">添加员工</a><% } %>
            <% if (intUM_A2 == 1) { %><a href="/UserInfo/UserInfoList.aspx" target="main">员工列表</a><% } %>
        <% } %>
    </div>
    <% } %>
    <% if (intRM == 1) { %>
    <div><b>统计报表</b>：
        <% if (intRM_A0 == 1) { %>[学习记录]
            <% if (intRM_A1 == 1) { %><a href="/Repoort/CourseStudyInfo.aspx" target="main">课程学习情况</a><% } %>
            <% if (intRM_A2 == 1) { %><a href="/Exam/MarkInToLFRM.aspx" target="main">考试成绩</a><% } %>
            <% if (intRM_A4 == 1) { %><a href="/Repoort/GeneralStatistics.aspx" target="main">个人学习记录</a><% } %>
        <% } %>
        <% if (intRM_B0 == 1) { %>[统计查询]
            <% if (intRM_B1 == 1) { %><a href="/Repoort/OrgStudyMonth.aspx" target="main">按月统计</a><% } %>
            <% if (intRM_B3 == 1) { %><a href="/SysManage/loginLog.aspx" target="main">访问日志</a><% } %>
            <% if (intRM_B4 == 1) { %><a href="/Repoort/OrgUser.aspx" target="main">单位学习记录</a><% } %>
        <% } %>
        <% if (intRM_C0 == 1) { %>[统计分析]
            <% if (intRM_C1 == 1) { %><a href="/Repoort/LearnTimeLFRM.aspx" target="main">优秀学员</a><% } %>
            <% if (intRM_C2 == 1) { %><a href="/Repoort/CourseDegree.aspx" target="main">热门课程</a><% } %>
        <% } %>
    </div>
    <% } %>
    <% if (intAM == 1) { %>
    <div><b>调研</b>：
        <% if (intAM_A0 == 1) { %>[调研]
            <% if (intAM_A1 == 1) { %><a href="/Survey/SurveyManagement.aspx" target="main">调研管理</a><% } %>
        <% } %>
    </div>
    <% } %>
    <% if (intSysM == 1) { %>
    <div><b>系统管理</b>：
        <% if (intSysM_A0 == 1) { %>[单位管理]
            <% if (intSysM_A1 == 1) { %><a href="/Authority/OrganizationFrame.aspx" target="main">单位列表</a><% } %>
        <% } %>
        <% if (intSysM_B0 == 1) { %>[管理员管理]
            <% if (intSysM_B1 == 1) { %><a href="/UserInfo/UserLFRM.aspx" target="main">管理员列表</a><% } %>
        <% } %>
        <% if (intSysM_C0 == 1) { %>[权限管理]
            <% if (intSysM_C1 == 1) { %><a href="/Authority/UserGroupLFRM.aspx" target="main">用户组管理</a><% } %>
            <% if (intSysM_C2 == 1) { %><a href="/Authority/UserGroupFrame.aspx" target="main">组权限管理</a><% } %>
        <% } %>
    </div>
    <% } %>
    </form>
</body>
</html>
