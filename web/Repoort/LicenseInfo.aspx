<%@ Page Language="C#" Inherits="Repoort_LicenseInfo" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>已获得的证书</title>
</head>
<body>
    <form id="form1" runat="server">
    <h4>已获得的证书</h4>
    <asp:DataList ID="dlMyLicense" runat="server" DataKeyField="ID" OnItemCommand="dlMyLicense_ItemCommand">
        <ItemTemplate><asp:LinkButton ID="lbtnLicense" runat="server" CommandName="license" Text='<%# GetCut(Eval("Name").ToString()) %>' ToolTip='<%# Eval("Name") %>' /></ItemTemplate>
    </asp:DataList>
    <p id="p1" runat="server" visible="false">尚未获得证书</p>
    </form>
</body>
</html>
