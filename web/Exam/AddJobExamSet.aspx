<%@ Page Language="C#" Inherits="Exam_AddJobExamSet" %>
<%@ Register Src="~/UserControls/SetJobExam.ascx" TagName="SetJobExam" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>招聘考试设置</title>
</head>
<body>
    <form id="form1" runat="server">
        <a href="JobExamLFRM.aspx">返回列表</a>
        <uc:SetJobExam ID="SetJobExam1" runat="server" />
    </form>
</body>
</html>
