<%@ Page Language="C#" Inherits="ASP.Download" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>下载</title>
</head>
<body>
</body>
</html>
