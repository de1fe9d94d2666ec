<%@ Page Language="C#" Inherits="Exam_OnLineExamAble" %>
<%@ Register Src="~/UserControls/ExamPaper.ascx" TagName="ExamPaper" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>能力考试</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <h3><asp:Label ID="lblExamName" runat="server" /></h3>
        <div><asp:Label ID="lblExamInfo" runat="server" /></div>
        <div><asp:Label ID="lblMark" runat="server" ForeColor="Red" /></div>
        <uc:ExamPaper ID="ExamPaper1" runat="server" />
        <asp:Button ID="btnStart" runat="server" Text="开始考试" OnClick="btnStart_Click" />
        <asp:Button ID="btnEnd" runat="server" Text="交卷" Visible="false" OnClick="btnEnd_Click" OnClientClick="return confirm('您确定要交卷吗?');" />
        <asp:HyperLink ID="hlReturn" runat="server" Text="返回" />
    </form>
</body>
</html>
