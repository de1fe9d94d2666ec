<%@ Page Language="C#" Inherits="Install_MediaTest" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>流媒体测试</title>
</head>
<body>
    <embed src="<%= _path %>" width="380" height="280" autostart="true"></embed>
</body>
</html>
