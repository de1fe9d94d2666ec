<%@ Page Language="C#" Inherits="Plan_PlanInfoEFRM" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>计划基本信息</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <table>
        <tr><td>计划类型：</td><td><asp:DropDownList ID="ddlPlanType" runat="server" /></td></tr>
        <tr><td>计划名称：</td><td><asp:TextBox ID="txtPlanName" runat="server" MaxLength="100" /></td></tr>
        <tr><td>计划说明：</td><td><asp:TextBox ID="txtDescrip" runat="server" TextMode="MultiLine" Rows="4" Columns="50" /></td></tr>
        <tr><td>开始时间：</td><td><input type="text" id="txtBeginTime" runat="server" /> （yyyy-MM-dd，不填为无时效性）</td></tr>
        <tr><td>结束时间：</td><td><input type="text" id="txtEndTime" runat="server" /></td></tr>
        <tr><td>可否报名：</td><td><asp:RadioButtonList ID="rblIsCanApply" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" /></td></tr>
        <tr><td>报名人数：</td><td><asp:TextBox ID="txtApplyNum" runat="server" Text="0" />（0 为不限）
            <asp:RequiredFieldValidator ID="rfvApplyNum" runat="server" ControlToValidate="txtApplyNum" ErrorMessage="报名人数不能为空！" Display="None" />
            <asp:CompareValidator ID="cvApplyNum" runat="server" ControlToValidate="txtApplyNum" Operator="DataTypeCheck" Type="Integer" ErrorMessage="报名人数须为整数！" Display="None" /></td></tr>
        <tr><td>状态：</td><td><asp:RadioButtonList ID="rblState" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="rblState_SelectedIndexChanged" /></td></tr>
    </table>
    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
    </form>
</body>
</html>
