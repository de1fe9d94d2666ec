<%@ Control Language="C#" Inherits="UserControls_MyCareer" %>
<div>我的职业规划</div>
<asp:Label ID="lblName" runat="server"></asp:Label>
<asp:DataList ID="dlLicense" runat="server">
    <ItemTemplate><%# Eval("Name") %><%# Eval("State").ToString() == "1" ? "（已获得）" : "" %></ItemTemplate>
</asp:DataList>
