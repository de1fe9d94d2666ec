<%@ Page Language="C#" Inherits="ExamMIntro" %>
<%@ Register Assembly="LMS.Web" Namespace="System.Web.UI.DataVisualization.Charting" TagPrefix="asp" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>考试概况</title>
</head>
<body>
    <form id="form1" runat="server">
    <div>课程考试数：<asp:Label ID="lblEExam" runat="server" /></div>
    <div>单独考试数：<asp:Label ID="lblAloneExam" runat="server" /></div>
    <h3>本年每月考试人次</h3>
    <asp:Chart ID="ChartMonthExamNum" runat="server">
        <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
    </asp:Chart>
    <h3>单独考试组卷方式</h3>
    <asp:Chart ID="ChartExamType" runat="server">
        <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
    </asp:Chart>
    </form>
</body>
</html>
