<%@ Page Language="C#" Inherits="Exam_AbleExamReportLFRM" %>
<%@ Register Assembly="LMS.Web" Namespace="System.Web.UI.DataVisualization.Charting" TagPrefix="asp" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>能力考试报表</title>
</head>
<body>
    <form id="form1" runat="server">
        能力：<asp:DropDownList ID="ddlAble" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlAble_SelectedIndexChanged" />
        考试：<asp:DropDownList ID="ddlExam" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlExam_SelectedIndexChanged" />
        <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
        <div id="divs" runat="server">没有数据</div>
        <div id="divone" runat="server">
            <asp:Chart ID="Chart1" runat="server">
                <Series><asp:Series Name="人数" ChartType="Column" XValueMember="Score" YValueMembers="num" /></Series>
                <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
            </asp:Chart>
        </div>
    </form>
</body>
</html>
