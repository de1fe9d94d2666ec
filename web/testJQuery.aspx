<%@ Page Language="C#" Inherits="testJQuery" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>测试</title>
    <script type="text/javascript">
        function aa() { alert('aa'); }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <asp:Button ID="Button1" runat="server" Text="测试" OnClick="Button1_Click" />
    </form>
</body>
</html>
