<%@ Page Language="C#" Inherits="Exam_AddAloneExamSet" %>
<%@ Register Src="~/UserControls/SetAloneExam.ascx" TagName="SetAloneExam" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>单独考试设置</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <uc:SetAloneExam ID="SetAloneExam1" runat="server" />
    </form>
</body>
</html>
