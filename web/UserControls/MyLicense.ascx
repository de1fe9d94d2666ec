<%@ Control Language="C#" Inherits="UserControls_MyLicense" %>
<div>我的证书</div>
<asp:DataList ID="dlLicense" runat="server" DataKeyField="ID">
    <ItemTemplate><%# Eval("Name") %></ItemTemplate>
</asp:DataList>
<asp:Label ID="imgMsg" runat="server" Visible="false" Text="您还没有获得证书"></asp:Label>
