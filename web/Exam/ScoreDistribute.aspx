<%@ Page Language="C#" Inherits="Exam_ScoreDistribute" %>
<%@ Register Assembly="LMS.Web" Namespace="System.Web.UI.DataVisualization.Charting" TagPrefix="asp" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>成绩分布</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Chart ID="Chart1" runat="server">
            <Series><asp:Series Name="人数" ChartType="Column" XValueMember="Score" YValueMembers="num" /></Series>
            <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
        </asp:Chart>
    </form>
</body>
</html>
