<%@ Page Language="C#" Inherits="testdiv" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>测试</title>
    <link id="artDialogSkin" runat="server" rel="stylesheet" type="text/css" />
    <script type="text/javascript" src="js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <div>测试</div>
    </form>
</body>
</html>
