<%@ Page Language="C#" Inherits="SysManage_AfficheAddEFRM" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>编辑公告</title>
    <script type="text/javascript" src="../js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <table>
        <tr><td>标题：</td><td><asp:TextBox ID="txtTitle" runat="server" MaxLength="100" /></td></tr>
        <tr><td>内容：</td><td><textarea id="txtContent" runat="server" rows="8" cols="60"></textarea></td></tr>
        <tr><td>发布人：</td><td><asp:TextBox ID="txtPublisher" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>到期时间：</td><td><input type="text" id="txtMatureTime" runat="server" />（如 2030-01-31）</td></tr>
        <tr><td>备注：</td><td><asp:TextBox ID="txtRemark" runat="server" MaxLength="250" /></td></tr>
    </table>
    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
    <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
    </form>
</body>
</html>
