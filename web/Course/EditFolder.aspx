<%@ Page Language="C#" Inherits="Course_EditFolder" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>文件夹</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        文件夹名称：<asp:TextBox ID="txtName" runat="server" />
        <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
    </form>
</body>
</html>
