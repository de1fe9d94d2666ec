<%@ Page Language="C#" Inherits="busy" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>有待办事项</title>
</head>
<body>
    <p>您有新的待办提醒。</p>
</body>
</html>
