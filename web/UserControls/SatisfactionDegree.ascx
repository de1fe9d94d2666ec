<%@ Control Language="C#" Inherits="UserControls_SatisfactionDegree" %>
<span>满意度评价：</span>
<asp:RadioButtonList ID="rblfos" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
    <asp:ListItem Text="很满意" Value="5" />
    <asp:ListItem Text="满意" Value="4" />
    <asp:ListItem Text="一般" Value="3" />
    <asp:ListItem Text="不满意" Value="2" />
    <asp:ListItem Text="很不满意" Value="1" />
</asp:RadioButtonList>
<asp:Button ID="btnOk" runat="server" Text="评价" OnClick="btnOk_Click" />
