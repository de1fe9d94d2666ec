<%@ Page Language="C#" Inherits="Exam_test" %>
<%@ Register Src="~/UserControls/SetAbilityExam.ascx" TagName="SetAbilityExam" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>能力考试设置</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <uc:SetAbilityExam ID="SetAbilityExam1" runat="server" />
    </form>
</body>
</html>
