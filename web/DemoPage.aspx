<%@ Page Language="C#" Inherits="DemoPage" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>演示</title>
</head>
<body>
    <form id="form1" runat="server">
    <asp:TreeView ID="TreeView1" runat="server">
        <Nodes>
            <asp:TreeNode Text="演示" />
        </Nodes>
    </asp:TreeView>
    </form>
</body>
</html>
