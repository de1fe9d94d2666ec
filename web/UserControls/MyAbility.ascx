<%@ Control Language="C#" Inherits="UserControls_MyAbility" %>
<div>我的能力</div>
已达到能力：<asp:Label ID="lblAbilityCount" runat="server"></asp:Label> 项<br />
&nbsp;&nbsp;&nbsp;&nbsp;<asp:Label ID="lAbility" runat="server"></asp:Label>
