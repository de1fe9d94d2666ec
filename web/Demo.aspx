<%@ Page Language="C#" Inherits="Demo" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>演示</title>
</head>
<body>
    <form id="form1" runat="server">
    <asp:Button ID="Button1" runat="server" Text="取数据" OnClick="Button1_Click" />
    <asp:Image ID="Image1" runat="server" Visible="false" AlternateText="已取数据" />
    <asp:GridView ID="GridView1" runat="server" />
    </form>
</body>
</html>
