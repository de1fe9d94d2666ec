<%@ Page Language="C#" Inherits="Exam_TextPlan1" %>
<%@ Register Src="~/UserControls/SetPlanExam.ascx" TagName="SetPlanExam" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>计划考试设置</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <uc:SetPlanExam ID="SetPlanExam1" runat="server" />
    </form>
</body>
</html>
