<%@ Page Language="C#" Inherits="Repoort_CourseDegree" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>课程排行榜</title>
</head>
<body>
    <form id="form1" runat="server">
    <div><asp:Label ID="lblnum" runat="server" /></div>
    <div>
        评价日期：<input type="text" id="txtStartDate" runat="server" /> 至 <input type="text" id="txtEndDate" runat="server" />（如 2024-01-31，可不填）
        <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
    </div>
    <asp:GridView ID="gvCourse" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvCourse_RowDataBound" OnRowCommand="gvCourse_RowCommand" EmptyDataText="没有课程">
        <Columns>
            <asp:BoundField DataField="CName" HeaderText="课程名称" />
            <asp:BoundField DataField="TypeName" HeaderText="课程类别" />
            <asp:BoundField DataField="Minute" HeaderText="学时(分钟)" />
            <asp:BoundField DataField="Credit" HeaderText="学分" />
            <asp:BoundField DataField="Degree" HeaderText="评分" />
        </Columns>
    </asp:GridView>
    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
