<%@ Page Language="C#" Inherits="SysManage_AfficheInfo" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>公告内容</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3><asp:Label ID="lblName" runat="server" /></h3>
    <p>发布人：<asp:Label ID="lblUser" runat="server" />　发布时间：<asp:Label ID="lblTime" runat="server" /></p>
    <div><asp:Label ID="lbltext" runat="server" /></div>
    <a href="javascript:history.back()">返回</a>
    </form>
</body>
</html>
