<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>404</title></head>
<body>
    <h2>系统使用期限已到，无法登录。</h2>
    <p>请与系统供应商联系。<a href="elogin.aspx">返回登录页</a></p>
</body>
</html>
