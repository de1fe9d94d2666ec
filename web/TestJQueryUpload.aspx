<%@ Page Language="C#" Inherits="TestJQueryUpload" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>上传测试</title>
</head>
<body>
    <form id="form1" runat="server">
    <asp:HiddenField ID="hideCourseId" runat="server" />
    </form>
</body>
</html>
