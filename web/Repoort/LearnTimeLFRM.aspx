<%@ Page Language="C#" Inherits="Repoort_LearnTimeLFRM" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>学习时间排名</title>
</head>
<body>
    <form id="form1" runat="server">
    <div><asp:Button ID="brnAll" runat="server" Text="全部" OnClick="brnAll_Click" /></div>
    <h3>近一个月学习时间排名</h3>
    <asp:GridView ID="gvAchievement" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvAchievement_RowDataBound" EmptyDataText="没有学习记录">
        <Columns>
            <asp:TemplateField><ItemTemplate><asp:Image ID="imgPhoto" runat="server" Width="40" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="UserID" HeaderText="学员" />
            <asp:BoundField DataField="TotalTime" HeaderText="学习时间(分钟)" />
        </Columns>
    </asp:GridView>
    <h3>累计学习时间排名</h3>
    <asp:GridView ID="gvTotal" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvTotal_RowDataBound" EmptyDataText="没有学习记录">
        <Columns>
            <asp:TemplateField><ItemTemplate><asp:Image ID="imgPhoto" runat="server" Width="40" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="UserID" HeaderText="学员" />
            <asp:BoundField DataField="TotalTime" HeaderText="学习时间(分钟)" />
        </Columns>
    </asp:GridView>
    </form>
</body>
</html>
