<%@ Page Language="C#" Inherits="UserInfo_UserReg" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>用户注册</title>
</head>
<body>
    <form id="form1" runat="server">
    <div>用户注册</div>
    </form>
</body>
</html>
