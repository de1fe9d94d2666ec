<%@ Page Language="C#" Inherits="TimeOut" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>登录超时</title>
</head>
<body>
    <h3>登录已超时，请重新登录。</h3>
    <a href="/elogin.aspx" target="_top">重新登录</a>
</body>
</html>
