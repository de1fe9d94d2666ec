<%@ Page Language="C#" Inherits="AjaxChart_TopLearnTimeUser" %>
<%@ Register Assembly="LMS.Web" Namespace="System.Web.UI.DataVisualization.Charting" TagPrefix="asp" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>学习时间前五名</title>
</head>
<body>
    <form id="form1" runat="server">
    <asp:Chart ID="ChartTopLearnTime" runat="server" Width="600">
        <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
    </asp:Chart>
    </form>
</body>
</html>
