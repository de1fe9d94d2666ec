<%@ Page Language="C#" Inherits="Exam_ExamText" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>考试测试</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="Button1" runat="server" Text="进入单独考试" OnClick="Button1_Click" />
    </form>
</body>
</html>
