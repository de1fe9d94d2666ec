<%@ Page Language="C#" Inherits="TestingWindow" %>
<%@ Register Src="~/UserControls/Loading.ascx" TagName="Loading" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>测试</title>
</head>
<body>
    <form id="form1" runat="server">
    <uc:Loading ID="Loading1" runat="server" />
    </form>
</body>
</html>
