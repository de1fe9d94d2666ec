<%@ Page Language="C#" Inherits="Career_CareerIntro" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>职业规划</title>
    <style type="text/css">#divLJ { display: none; }</style>
</head>
<body>
    <form id="form1" runat="server">
    <h4><asp:Label ID="lblName" runat="server" /></h4>
    <div><asp:Label ID="lblIntro" runat="server" /></div>
    <asp:DataList ID="dlLicense" runat="server" DataKeyField="ID" RepeatDirection="Horizontal" OnItemDataBound="dlLicense_ItemDataBound">
        <ItemTemplate>
            <asp:Label ID="lbtnName" runat="server" Text='<%# Eval("Name") %>' />
            <asp:LinkButton ID="lbtnState" runat="server" Visible="false" Text='<%# Eval("State") %>' />
            <asp:ImageButton ID="ImgRight" runat="server" Visible="false" AlternateText="已获得" />
        </ItemTemplate>
        <SeparatorTemplate> → </SeparatorTemplate>
    </asp:DataList>
    <div id="divLJ" runat="server">尚未选择职业规划，无法显示证书路径。</div>
    </form>
</body>
</html>
