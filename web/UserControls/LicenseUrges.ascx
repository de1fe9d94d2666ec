<%@ Control Language="C#" Inherits="UserControls_LicenseUrges" %>
<div id="tab" runat="server">
    <div>资格证书催办</div>
    <asp:DataList ID="dlone" runat="server">
        <ItemTemplate><%# Eval("Title") %>：<%# Eval("Contents") %></ItemTemplate>
    </asp:DataList>
</div>
