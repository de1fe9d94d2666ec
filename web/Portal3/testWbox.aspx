<%@ Page Language="C#" Inherits="ASP.testwbox" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>测试</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
