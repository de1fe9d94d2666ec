<%@ Page Language="C#" Inherits="Plan_AddStepCon" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>活动条件</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <script type="text/javascript">
        // 关闭窗口，并刷新打开本窗口的流程页。
        function myClose() {
            if (window.opener && window.opener.document.getElementById("btnBindData")) {
                window.opener.document.getElementById("btnBindData").click();
            }
            window.close();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <table>
        <tr><td>活动：</td><td><asp:DropDownList ID="ddlActivitys" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlActivitys_SelectedIndexChanged" /></td></tr>
        <tr><td>条件类型：</td><td><asp:DropDownList ID="ddlConditionType" runat="server" /></td></tr>
        <tr><td>大于等于：</td><td><asp:TextBox ID="txtGreaterEqual" runat="server" /><asp:Label ID="lblUnit" runat="server" /></td></tr>
        <tr><td>小于：</td><td><asp:TextBox ID="txtLessThan" runat="server" /><asp:Label ID="lblUnit0" runat="server" />（不填为无上限）</td></tr>
    </table>
    <asp:Button ID="btnSaveCondition" runat="server" Text="保存" OnClick="btnSaveCondition_Click" />
    <input type="button" value="关闭" onclick="myClose();" />
    </form>
</body>
</html>
