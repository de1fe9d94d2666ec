<%@ Page Language="C#" Inherits="left_admin" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>系统管理员菜单</title>
</head>
<body>
    <form id="form1" runat="server">
    <a href="/adminframe_new.aspx" target="main">管理首页</a>
    <h4>系统管理</h4>
    <b>单位管理</b>
    <ul>
        <li><a href="/Authority/OrganizationFrame.aspx" target="main">单位列表</a></li>
    </ul>
    <b>管理员管理</b>
    <ul>
        <li><a href="/UserInfo/UserLFRM.aspx" target="main">管理员列表</a></li>
    </ul>
    <b>权限管理</b>
    <ul>
        <li><a href="/Authority/UserGroupLFRM.aspx" target="main">用户组管理</a></li>
        <li><a href="/Authority/UserGroupFrame.aspx" target="main">组权限管理</a></li>
    </ul>
    <b>公告与时间限制</b>
    <ul>
        <li><a href="/SysManage/AfficheLFRM.aspx" target="main">公告管理</a></li>
        <li><a href="/SysManage/UserTimeLimit.aspx" target="main">不受登录时间限制人员</a></li>
    </ul>
    <b>督促</b>
    <ul>
        <li><a href="/SysManage/UrgeLicense.aspx" target="main">督促领取执照</a></li>
        <li><a href="/SysManage/UrgePlan.aspx" target="main">督促完成计划</a></li>
        <li><a href="/SysManage/UrgeCourse.aspx" target="main">督促学习课程</a></li>
    </ul>
    <b>统计与日志</b>
    <ul>
        <li><a href="/SysManage/StaffContrast.aspx" target="main">员工对比</a></li>
        <li><a href="/SysManage/loginLog.aspx" target="main">登录日志</a></li>
        <li><a href="/SysManage/LogOperate.aspx" target="main">操作日志</a></li>
    </ul>
    </form>
</body>
</html>
