<%@ Control Language="C#" Inherits="UserControls_IssuesReminder" %>
<div id="tab" runat="server">
    <div>问题回复提醒</div>
    <asp:DataList ID="dlistone" runat="server" OnItemCommand="dlistone_ItemCommand">
        <ItemTemplate>
            <asp:Label ID="LabelNid" runat="server" Text='<%# Eval("ID") %>' Visible="false" />
            <asp:Label ID="LabelID" runat="server" Text='<%# Eval("URL2") %>' Visible="false" />
            您的问题有了新回答：<asp:LinkButton ID="lbtnTitle" runat="server" CommandName="ed" Text='<%# Eval("Title") %>' />
        </ItemTemplate>
    </asp:DataList>
</div>
