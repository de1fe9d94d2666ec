<%@ Page Language="C#" Inherits="Err_NoRight" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>没有权限</title>
</head>
<body>
    <h3>您没有权限访问此页面</h3>
</body>
</html>
