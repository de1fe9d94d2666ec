<%@ Page Language="C#" Inherits="Learn_QuestionAdd" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>记笔记</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <div>学习笔记：</div>
    <asp:TextBox ID="tbxMess" runat="server" TextMode="MultiLine" Rows="8" Columns="50" />
    <div>
        <asp:Button ID="btnOk" runat="server" Text="保存" OnClick="btnOk_Click" />
        <asp:Button ID="btnReset" runat="server" Text="清空" OnClick="btnReset_Click" />
        <input type="button" value="关闭" onclick="window.close()" />
    </div>
    </form>
</body>
</html>
