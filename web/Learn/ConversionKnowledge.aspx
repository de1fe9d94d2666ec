<%@ Page Language="C#" Inherits="Learn_ConversionKnowledge" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>笔记转为知识</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>标题：</td><td><asp:TextBox ID="txtTitle" runat="server" Width="300" /></td></tr>
            <tr><td>分类：</td><td><asp:DropDownList ID="ddlClass" runat="server" /></td></tr>
            <tr><td>内容：</td><td><asp:TextBox ID="txtContent" runat="server" TextMode="MultiLine" Rows="10" Columns="60" /></td></tr>
        </table>
        <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
        <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
    </form>
</body>
</html>
