<%@ Control Language="C#" Inherits="UserControls_PostsLicense" %>
<div>岗位证书</div>
<asp:DataList ID="dlMyLicense" runat="server" DataKeyField="ID" OnItemCommand="dlMyLicense_ItemCommand">
    <ItemTemplate><asp:LinkButton ID="lbtnLicense" runat="server" CommandName="license" Text='<%# Eval("Name") %>' /></ItemTemplate>
</asp:DataList>
<p id="p1" runat="server" visible="false">尚未获得该岗位的证书</p>
