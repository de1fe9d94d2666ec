<%@ Page Language="C#" Inherits="Knowledge_Report" %>
<%@ Register Assembly="LMS.Web" Namespace="System.Web.UI.DataVisualization.Charting" TagPrefix="asp" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>知识积分统计</title>
</head>
<body>
    <form id="form1" runat="server">
    <div>成员积分、发布知识、转化、提问与回答采纳统计</div>
    <asp:Chart ID="ChartVCount" runat="server" Width="800">
        <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
    </asp:Chart>
    <div id="nodata" runat="server">暂无数据</div>
    </form>
</body>
</html>
