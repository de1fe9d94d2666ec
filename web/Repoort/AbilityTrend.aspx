<%@ Page Language="C#" Inherits="Repoort_AbilityTrend" %>
<%@ Register Assembly="LMS.Web" Namespace="System.Web.UI.DataVisualization.Charting" TagPrefix="asp" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>能力趋势</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divs" runat="server">该员工还没有达到的能力</div>
        <div id="divone" runat="server">
            <asp:Chart ID="Chart1" runat="server">
                <Series><asp:Series Name="每月达到的能力数" ChartType="Column" XValueMember="month" YValueMembers="num" /></Series>
                <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
            </asp:Chart>
        </div>
    </form>
</body>
</html>
