<%@ Page Language="C#" Inherits="ASP.ResourceMIntro" %>
<%@ Register Assembly="LMS.Web" Namespace="System.Web.UI.DataVisualization.Charting" TagPrefix="asp" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>资源概况</title>
</head>
<body>
    <form id="form1" runat="server">
    <asp:Image ID="img" runat="server" Visible="false" />
    <div>课程总数：<asp:Label ID="lblAllCourse" runat="server" />，本月新增：<asp:Label ID="lblAddCourse" runat="server" /></div>
    <div>试题总数：<asp:Label ID="lblAllQ" runat="server" />，本月新增：<asp:Label ID="lblAddQ" runat="server" /></div>
    <div>知识总数：<asp:Label ID="lblAllKnowledge" runat="server" />，本月新增：<asp:Label ID="lblAddKnowledge" runat="server" /></div>
    <h3>课程类别分布</h3>
    <asp:Chart ID="ChartCourseType" runat="server">
        <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
        <Legends><asp:Legend Name="Legend1" /></Legends>
    </asp:Chart>
    <h3>课件文件类型分布</h3>
    <asp:Chart ID="ChartFileType" runat="server">
        <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
        <Legends><asp:Legend Name="Legend1" /></Legends>
    </asp:Chart>
    <h3>课程评价排行</h3>
    <asp:Chart ID="ChartSMSCoun" runat="server">
        <ChartAreas><asp:ChartArea Name="ChartArea2" /></ChartAreas>
    </asp:Chart>
    <h3>课程评价</h3>
    <asp:Chart ID="ChartSMSCount" runat="server">
        <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
    </asp:Chart>
    </form>
</body>
</html>
