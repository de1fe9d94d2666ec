<%@ Page Language="C#" Inherits="fullopen" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>培训系统</title>
    <script type="text/javascript">
        // 在全屏窗口中打开系统。
        window.open("/index.aspx", "_blank", "fullscreen=yes,scrollbars=yes,resizable=yes");
    </script>
</head>
<body>
    <a href="/index.aspx" target="_blank">在新窗口中打开培训系统</a>
</body>
</html>
