<%@ Control Language="C#" Inherits="UserControls_ExamPaper" %>
<%-- AutoID: Mono's CheckBoxList reads the checked box's number from the posted name after the list's ClientID, so that id must match the name. --%>
<asp:Repeater ID="rptQuestion" runat="server" ClientIDMode="AutoID" OnItemDataBound="rptQuestion_ItemDataBound">
    <ItemTemplate>
        <div>
            <asp:HiddenField ID="hidType" runat="server" />
            <asp:Label ID="lblQuestion" runat="server" />
            <asp:RadioButtonList ID="rblOption" runat="server" Visible="false" />
            <asp:CheckBoxList ID="cblOption" runat="server" Visible="false" />
            <asp:TextBox ID="txtAnswer" runat="server" TextMode="MultiLine" Rows="4" Columns="60" Visible="false" />
            <asp:Repeater ID="rptBlank" runat="server">
                <ItemTemplate>第<%# Container.ItemIndex + 1 %>空：<asp:TextBox ID="txtBlank" runat="server" /></ItemTemplate>
            </asp:Repeater>
            <asp:Label ID="lblResult" runat="server" ForeColor="Red" />
        </div>
    </ItemTemplate>
</asp:Repeater>
