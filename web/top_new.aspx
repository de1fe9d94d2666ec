<%@ Page Language="C#" Inherits="top_new" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>培训系统</title>
</head>
<body>
    <b>培训系统</b>
</body>
</html>
