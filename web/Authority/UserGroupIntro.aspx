<%@ Page Language="C#" Inherits="Authority_UserGroupIntro" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>组权限管理</title>
</head>
<body>
    <p>请在左侧选择用户组：“权限分配”设置该组拥有的权限，“用户分配”设置哪些用户属于该组。</p>
</body>
</html>
