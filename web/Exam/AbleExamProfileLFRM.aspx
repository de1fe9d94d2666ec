<%@ Page Language="C#" Inherits="Exam_AbleExamProfileLFRM" %>
<%@ Register Assembly="LMS.Web" Namespace="System.Web.UI.DataVisualization.Charting" TagPrefix="asp" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>能力考试概况</title>
</head>
<body>
    <form id="form1" runat="server">
        能力：<asp:DropDownList ID="ddlAble" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlAble_SelectedIndexChanged" />
        考试：<asp:DropDownList ID="ddlExam" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
        <asp:Chart ID="LineChart1" runat="server">
            <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
        </asp:Chart>
    </form>
</body>
</html>
