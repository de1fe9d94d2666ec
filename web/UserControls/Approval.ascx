<%@ Control Language="C#" Inherits="UserControls_Approval" %>
<table id="tab" runat="server">
    <tr><td>待审批事项</td></tr>
    <tr id="trCourse" runat="server"><td>课程申请：<asp:LinkButton ID="lbtCourse" runat="server" OnClick="lbtCourse_Click"><asp:Label ID="lblCourse" runat="server" /></asp:LinkButton></td></tr>
    <tr id="trLicense" runat="server"><td>执照申请：<asp:LinkButton ID="lbtLicense" runat="server" OnClick="lbtLicense_Click"><asp:Label ID="lblLicense" runat="server" /></asp:LinkButton></td></tr>
    <tr id="trPlan" runat="server"><td>计划申请：<asp:LinkButton ID="lbtPlan" runat="server" OnClick="lbtPlan_Click"><asp:Label ID="lblPlan" runat="server" /></asp:LinkButton></td></tr>
</table>
