<%@ Control Language="C#" Inherits="UserControls_SurveyMsInfo" %>
<div id="tab" runat="server">
    <asp:DataList ID="dlone" runat="server" DataKeyField="id" OnItemCommand="dlone_ItemCommand">
        <ItemTemplate>
            <asp:LinkButton ID="lbtnTheme" runat="server" CommandName="can" Text='<%# Eval("Theme") %>' />
            <asp:LinkButton ID="lbtnGo" runat="server" CommandName="canfo" Text="参与调查" />
        </ItemTemplate>
    </asp:DataList>
</div>
<div id="divt" runat="server">暂无需要参与的调查</div>
