<%@ Control Language="C#" Inherits="UserControls_ScheduleInformation" %>
<div>日程提醒（明天） <asp:LinkButton ID="lbtcom" runat="server" Text="我的日程" OnClick="lbtcom_Click" /></div>
<div id="tab" runat="server">
    <asp:DataList ID="dlone" runat="server" DataKeyField="EventId" OnItemCommand="dlone_ItemCommand">
        <ItemTemplate>
            <%# Eval("EventDate", "{0:yyyy-MM-dd HH:mm}") %>
            <asp:LinkButton ID="lbtnTitle" runat="server" CommandName="can" Text='<%# Eval("EventDescription") %>' />
        </ItemTemplate>
    </asp:DataList>
</div>
<div id="divt" runat="server">暂无日程安排</div>
<div id="LayerAll" runat="server" style="display:none"></div>
<div id="divNum" runat="server" style="display:none">
    <asp:TextBox ID="tbxcoten" runat="server" TextMode="MultiLine" ReadOnly="true" />
    <asp:Button ID="btngan" runat="server" Text="关闭" OnClick="btngan_Click" />
</div>
