<%@ Page Language="C#" Inherits="Plan_lkPlanInfo" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>计划申请信息</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <script type="text/javascript">
        function myClose() {
            if (window.opener && window.opener.refreshList) window.opener.refreshList();
            window.close();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <table>
        <tr><td>申请人：</td><td><asp:Label ID="lblUser" runat="server" /></td></tr>
        <tr><td>计划名称：</td><td><asp:Label ID="lblPlanName" runat="server" /></td></tr>
        <tr><td>计划类别：</td><td><asp:Label ID="lblType" runat="server" /></td></tr>
        <tr><td>开始时间：</td><td><asp:Label ID="lblBeginTime" runat="server" /></td></tr>
        <tr><td>结束时间：</td><td><asp:Label ID="lblEndTime" runat="server" /></td></tr>
        <tr><td>计划状态：</td><td><asp:Label ID="lblState" runat="server" /></td></tr>
        <tr><td>允许申请：</td><td><asp:Label ID="lblIsCanApply" runat="server" /></td></tr>
        <tr><td>计划简介：</td><td><asp:Label ID="lblDescrip" runat="server" /></td></tr>
        <tr><td>申请理由：</td><td><asp:Label ID="lblYY" runat="server" /></td></tr>
        <tr><td>审核状态：</td><td><asp:Label ID="lblZT" runat="server" /></td></tr>
        <tr id="trNYY" runat="server"><td>未通过原因：</td><td><asp:Label ID="lblNYY" runat="server" /></td></tr>
    </table>
    计划中的活动：
    <asp:GridView ID="gvActivity" runat="server" AutoGenerateColumns="false" EmptyDataText="没有活动" OnRowDataBound="gvActivity_RowDataBound">
        <Columns>
            <asp:BoundField DataField="Name" HeaderText="活动名称" />
            <asp:BoundField DataField="Type" HeaderText="活动类型" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="btnYes" runat="server" Text="通过" OnClick="btnYes_Click" />
    <asp:Button ID="btnNo" runat="server" Text="不通过" OnClick="btnNo_Click" />
    <input type="button" value="关闭" onclick="window.close();" />
    </form>
</body>
</html>
