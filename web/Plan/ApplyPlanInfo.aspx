<%@ Page Language="C#" Inherits="Plan_ApplyPlanInfo" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>计划详情</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <table>
        <tr><td>计划名称：</td><td><asp:Label ID="lblPlanName" runat="server" /></td></tr>
        <tr><td>计划类别：</td><td><asp:Label ID="lblType" runat="server" /></td></tr>
        <tr><td>开始时间：</td><td><asp:Label ID="lblBeginTime" runat="server" /></td></tr>
        <tr><td>结束时间：</td><td><asp:Label ID="lblEndTime" runat="server" /></td></tr>
        <tr><td>计划状态：</td><td><asp:Label ID="lblState" runat="server" /></td></tr>
        <tr><td>允许申请：</td><td><asp:Label ID="lblIsCanApply" runat="server" /></td></tr>
        <tr><td>计划简介：</td><td><asp:Label ID="lblDescrip" runat="server" /></td></tr>
        <tr id="trZT" runat="server" style="display:none"><td>审批状态：</td><td><asp:Label ID="lblZT" runat="server" /></td></tr>
        <tr id="trYY" runat="server"><td>申请理由：</td><td><asp:Label ID="lblYY" runat="server" /></td></tr>
        <tr id="trNYY" runat="server" style="display:none"><td>未通过原因：</td><td><asp:Label ID="lblNYY" runat="server" /></td></tr>
    </table>
    计划中的活动：
    <asp:GridView ID="gvActivity" runat="server" AutoGenerateColumns="false" EmptyDataText="没有活动" OnRowDataBound="gvActivity_RowDataBound">
        <Columns>
            <asp:BoundField DataField="Name" HeaderText="活动名称" />
            <asp:BoundField DataField="Type" HeaderText="活动类型" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="btnApply" runat="server" Text="申请" OnClick="btnApply_Click" />
    <asp:Button ID="btnRegistration" runat="server" Text="报名" OnClick="btnRegistration_Click" />
    <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
    <div id="LayerAll" runat="server" style="display:none"></div>
    <div id="divNum" runat="server" style="display:none">
        申请理由：<asp:TextBox ID="txtApplyTrainAetiology" runat="server" TextMode="MultiLine" Rows="4" Columns="40" /><br />
        <asp:Button ID="btnAdd" runat="server" Text="确定" OnClick="btnAdd_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="取消" OnClick="btnCancel_Click" />
    </div>
    </form>
</body>
</html>
