<%@ Page Language="C#" Inherits="Repoort_OrgStudyMonth" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>学习学时月报表</title>
</head>
<body>
    <form id="form1" runat="server">
    <div><asp:Label ID="lblnum" runat="server" /></div>
    <div>
        机构：<asp:DropDownList ID="ddlTree" runat="server" />
        年份：<asp:DropDownList ID="ddlYear" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="统计" OnClick="btnSearch_Click" />
    </div>
    <asp:GridView ID="gvOrg" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvOrg_RowDataBound" OnRowCommand="gvOrg_RowCommand" EmptyDataText="该年没有学习记录">
        <Columns>
            <asp:BoundField DataField="yue" HeaderText="月份" />
            <asp:BoundField DataField="UserNum" HeaderText="用户数" />
            <asp:BoundField DataField="JoinNum" HeaderText="参加学习人数" />
            <asp:BoundField DataField="Join" HeaderText="参学率(%)" />
            <asp:BoundField DataField="sumtime" HeaderText="学习总时间(分钟)" />
            <asp:BoundField DataField="AvgTime" HeaderText="人均学习时间(分钟)" />
        </Columns>
    </asp:GridView>
    </form>
</body>
</html>
