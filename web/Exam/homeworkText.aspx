<%@ Page Language="C#" Inherits="Exam_homeworkText" %>
<%@ Register Src="~/UserControls/SetHomeWork.ascx" TagName="SetHomeWork" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>作业设置</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <uc:SetHomeWork ID="SetHomeWork1" runat="server" />
    </form>
</body>
</html>
