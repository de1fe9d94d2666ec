<%@ Page Language="C#" Inherits="ASP.Learn_ReadDocument" %>
<%@ Register Src="~/UserControls/PDFreader.ascx" TagName="PDFreader" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>PDF文档</title>
</head>
<body>
    <form id="form1" runat="server">
    <uc:PDFreader ID="PDFreader" runat="server" />
    </form>
</body>
</html>
