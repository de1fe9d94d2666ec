<%@ Page Language="C#" Inherits="manframe" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>首页</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3>英雄榜</h3>
    <div>积分最高：<asp:Image ID="ImageOne" runat="server" Width="60" AlternateText="照片" /> <asp:Label ID="lblUserOne" runat="server" Text="暂无" /></div>
    <div>能力最多：<asp:Image ID="ImageTwo" runat="server" Width="60" AlternateText="照片" /> <asp:Label ID="lblUserTwo" runat="server" Text="暂无" /></div>
    <div>学习时间最长：<asp:Image ID="ImageThree" runat="server" Width="60" AlternateText="照片" /> <asp:Label ID="lblUserThree" runat="server" Text="暂无" /></div>
    </form>
</body>
</html>
