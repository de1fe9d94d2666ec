<%@ Page Language="C#" Inherits="Course_CourseWizard" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>课程向导</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <style type="text/css">
        .StepBtn { color: #999; }
        .StepBtnActive { color: #000; }
        .StepBtnClicked { color: #fff; background-color: #0066A1; }
    </style>
</head>
<body>
    <form id="form1" runat="server">
    <input type="hidden" id="hideCourseId" runat="server" />
    <asp:Button ID="btnBindData" runat="server" Text="刷新" OnClick="btnBindData_Click" />
    <asp:Panel ID="PanelSteps" runat="server">
        <asp:Button ID="btnStep1" runat="server" Text="1.基本信息" OnClick="btnStep1_Click" />
        <asp:Button ID="btnStep2" runat="server" Text="2.课件" OnClick="btnStep2_Click" />
        <asp:Button ID="btnStep3" runat="server" Text="3.题库" OnClick="btnStep3_Click" />
        <asp:Button ID="btnStep4" runat="server" Text="4.考试设置" OnClick="btnStep4_Click" />
        <asp:Button ID="btnStep5" runat="server" Text="5.学习人员" OnClick="btnStep5_Click" />
        <asp:Button ID="btnStep6" runat="server" Text="6.预览" OnClick="btnStep6_Click" />
        <asp:Button ID="btnReturn" runat="server" Text="完成" OnClick="btnReturn_Click" />
        <asp:Button ID="btnReturn0" runat="server" Text="返回列表" OnClick="btnReturn_Click" />
    </asp:Panel>
    <iframe id="iframeContent" name="iframeContent" src="CourseEFRM.aspx" width="100%" height="600" frameborder="0"></iframe>
    </form>
</body>
</html>
