<%@ Page Language="C#" Inherits="testArtDialog3" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>测试</title>
    <script type="text/javascript" src="js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <input type="button" value="测试" onclick="art.dialog({ content: '测试' });" />
    </form>
</body>
</html>
