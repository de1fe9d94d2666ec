<%@ Page Language="C#" Inherits="Plan_PlanPreview" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>计划预览</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <table>
        <tr><td>计划名称：</td><td><asp:Label ID="lblPlanName" runat="server" /></td></tr>
        <tr><td>计划类型：</td><td><asp:Label ID="lblTypeName" runat="server" /></td></tr>
        <tr><td>开始时间：</td><td><asp:Label ID="lblBeginTime" runat="server" /></td></tr>
        <tr><td>结束时间：</td><td><asp:Label ID="lblEndTime" runat="server" /></td></tr>
        <tr><td>可否报名：</td><td><asp:Label ID="lblIsCanApply" runat="server" /></td></tr>
        <tr><td>报名人数：</td><td><asp:Label ID="lblApplyNum" runat="server" /></td></tr>
        <tr><td>流程类型：</td><td><asp:Label ID="lblStepType" runat="server" /></td></tr>
    </table>
    <asp:GridView ID="gvActivity" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundField DataField="Name" HeaderText="活动名称" />
            <asp:BoundField DataField="Type" HeaderText="活动类型（1 学习，2 考试，3 作业，4 线下）" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="btnOn" runat="server" Text="启用" OnClick="btnOn_Click" />
    <asp:Button ID="btnOff" runat="server" Text="停用" OnClick="btnOff_Click" />
    </form>
</body>
</html>
