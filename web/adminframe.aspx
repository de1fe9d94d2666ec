<%@ Page Language="C#" Inherits="adminframe" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>管理首页</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3>待处理事项</h3>
    <div>正在进行的考试：<asp:Label ID="lblOne" runat="server" /></div>
    <div>正在进行的计划：<asp:Label ID="lblTwo" runat="server" /></div>
    <div id="numOnes" runat="server">正在进行的调查：<asp:Label ID="lblThree" runat="server" /></div>
    <div>需要阅卷的考试：<asp:Label ID="lblFour" runat="server" /></div>
    <div>待审核课程申请：<asp:Label ID="lblFive" runat="server" /></div>
    <div>待审核计划申请：<asp:Label ID="lblSix" runat="server" /></div>
    <div>待审核执照申请：<asp:Label ID="lblSeven" runat="server" /></div>
    </form>
</body>
</html>
