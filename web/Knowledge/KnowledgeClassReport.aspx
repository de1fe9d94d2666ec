<%@ Page Language="C#" Inherits="Knowledge_KnowledgeClassReport" %>
<%@ Register Assembly="LMS.Web" Namespace="System.Web.UI.DataVisualization.Charting" TagPrefix="asp" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>知识类别关注度</title>
</head>
<body>
    <form id="form1" runat="server">
    <div><asp:Label ID="lbltext" runat="server" Text="各知识类别的关注度" /></div>
    <asp:Chart ID="ChartVCount" runat="server" Width="800">
        <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
    </asp:Chart>
    <div id="nodata" runat="server">暂无数据</div>
    </form>
</body>
</html>
