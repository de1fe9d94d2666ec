<%@ Page Language="C#" Inherits="mylearn" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>我的学习</title>
</head>
<body>
    <form id="form1" runat="server">
    <asp:RadioButton ID="RadioButton1" runat="server" GroupName="g1" Text="必修" />
    <asp:RadioButton ID="RadioButton2" runat="server" GroupName="g1" Text="选修" />
    <asp:TreeView ID="TreeView1" runat="server" />
    <asp:GridView ID="GridView1" runat="server" />
    <asp:Button ID="Button1" runat="server" Text="查询" />
    <asp:Label ID="Label1" runat="server" Text="课程名称：" />
    <asp:TextBox ID="TextBox1" runat="server" />
    <asp:TextBox ID="TextBox2" runat="server" />
    <asp:TextBox ID="TextBox3" runat="server" />
    <asp:Button ID="Button2" runat="server" Text="学习" />
    <asp:Button ID="Button3" runat="server" Text="返回" />
    <hr />
    <asp:RadioButton ID="RadioButton3" runat="server" GroupName="g2" Text="必修" />
    <asp:RadioButton ID="RadioButton4" runat="server" GroupName="g2" Text="选修" />
    <asp:TreeView ID="TreeView2" runat="server" />
    <asp:Label ID="Label2" runat="server" Text="开始时间：" />
    <asp:TextBox ID="TextBox4" runat="server" />
    <asp:Label ID="Label3" runat="server" Text="结束时间：" />
    <asp:TextBox ID="TextBox5" runat="server" />
    <asp:Button ID="Button4" runat="server" Text="查询" />
    <asp:GridView ID="GridView2" runat="server" />
    </form>
</body>
</html>
