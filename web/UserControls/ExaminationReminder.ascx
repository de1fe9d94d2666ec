<%@ Control Language="C#" Inherits="UserControls_ExaminationReminder" %>
<div id="tab" runat="server">
    <div>考试提醒</div>
    <asp:DataList ID="dlistOne" runat="server">
        <ItemTemplate><%# Eval("Title") %>，考试时间：<%# Eval("time", "{0:yyyy-MM-dd HH:mm}") %></ItemTemplate>
    </asp:DataList>
</div>
