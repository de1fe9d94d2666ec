<%@ Page Language="C#" Inherits="testFlydiv" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>测试</title>
</head>
<body>
    <form id="form1" runat="server">
    <div>测试</div>
    </form>
</body>
</html>
