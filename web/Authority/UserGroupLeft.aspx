<%@ Page Language="C#" Inherits="Authority_UserGroupLeft" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>用户组</title>
</head>
<body>
    <form id="form1" runat="server">
    <asp:DataList ID="dlUserGroup" runat="server" DataKeyField="ID" OnItemCommand="dlUserGroup_ItemCommand" OnItemDataBound="dlUserGroup_ItemDataBound">
        <ItemTemplate>
            <%# Eval("CName") %>
            <asp:LinkButton ID="lbtnRight" runat="server" CommandName="right" Text="权限分配" />
            <asp:LinkButton ID="lbtnUser" runat="server" CommandName="user" Text="用户分配" />
        </ItemTemplate>
    </asp:DataList>
    </form>
</body>
</html>
