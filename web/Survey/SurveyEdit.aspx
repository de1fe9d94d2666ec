<%@ Page Language="C#" Inherits="Survey_SurveyEdit" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>修改调查</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
