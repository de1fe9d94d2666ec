<%@ Page Language="C#" Inherits="Exam_OnLineExercise" %>
<%@ Register Src="~/UserControls/ExamPaper.ascx" TagName="ExamPaper" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>在线练习</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>在线练习：<asp:Label ID="lblCourseName" runat="server" /></h3>
        <uc:ExamPaper ID="ExamPaper1" runat="server" />
        <asp:Button ID="btnCheck" runat="server" Text="查看答案" OnClick="btnCheck_Click" />
        <asp:HyperLink ID="hlReturn" runat="server" Text="返回" />
    </form>
</body>
</html>
