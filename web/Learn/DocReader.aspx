<%@ Page Language="C#" Inherits="ASP.Learn_DocReader" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>文档阅读</title>
</head>
<body>
    <form id="form1" runat="server">
    <iframe id="DocReaderPanel" runat="server" frameborder="0" style="width:100%; height:560px"></iframe>
    </form>
</body>
</html>
