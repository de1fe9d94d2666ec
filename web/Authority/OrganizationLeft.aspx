<%@ Page Language="C#" Inherits="Authority_OrganizationLeft" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>组织机构</title>
</head>
<body>
    <form id="form1" runat="server">
    <asp:TreeView ID="TreeView1" runat="server" />
    </form>
</body>
</html>
