<%@ Page Language="C#" Inherits="Plan_PlanWizard" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>培训计划向导</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <style type="text/css">
        .StepBtn { color: #999; }
        .StepBtnActive { color: #000; }
        .StepBtnClicked { color: #fff; background-color: #0066A1; }
    </style>
</head>
<body>
    <form id="form1" runat="server">
    <asp:HiddenField ID="hidePlanId" runat="server" />
    <asp:Button ID="btnBindData" runat="server" Text="刷新" OnClick="btnBindData_Click" />
    <asp:Panel ID="PanelSteps" runat="server">
        <asp:Button ID="btnStep1" runat="server" Text="1.基本信息" OnClick="btnStep1_Click" /><asp:Image ID="Image1" runat="server" AlternateText="&gt;" />
        <asp:Button ID="btnStep2" runat="server" Text="2.配置活动" OnClick="btnStep2_Click" /><asp:Image ID="Image2" runat="server" AlternateText="&gt;" />
        <asp:Button ID="btnStep3" runat="server" Text="3.配置流程" OnClick="btnStep3_Click" /><asp:Image ID="Image3" runat="server" AlternateText="&gt;" />
        <asp:Button ID="btnStep4" runat="server" Text="4.学习人员" OnClick="btnStep4_Click" /><asp:Image ID="Image4" runat="server" AlternateText="&gt;" />
        <asp:Button ID="btnStep5" runat="server" Text="5.预览并启用" OnClick="btnStep5_Click" /><asp:Image ID="Image5" runat="server" AlternateText="&gt;" />
        <asp:Button ID="btnFinish" runat="server" Text="完成" OnClick="btnReturn_Click" />
        <asp:Button ID="btnReturn" runat="server" Text="返回列表" OnClick="btnReturn_Click" />
    </asp:Panel>
    <iframe id="iframeContent" name="iframeContent" src="PlanInfoEFRM.aspx" width="100%" height="600" frameborder="0"></iframe>
    </form>
</body>
</html>
