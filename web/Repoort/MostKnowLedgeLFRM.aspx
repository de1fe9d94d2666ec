<%@ Page Language="C#" Inherits="Repoort_MostKnowLedgeLFRM" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>知识积分排行</title>
</head>
<body>
    <form id="form1" runat="server">
    <div><asp:Button ID="brnAll" runat="server" Text="全部" OnClick="brnAll_Click" /></div>
    <asp:GridView ID="gvAchievement" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvAchievement_RowDataBound" EmptyDataText="没有积分">
        <Columns>
            <asp:TemplateField><ItemTemplate><asp:Image ID="imgPhoto" runat="server" Width="40" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="UserID" HeaderText="学员" />
            <asp:BoundField DataField="Point" HeaderText="积分" />
        </Columns>
    </asp:GridView>
    </form>
</body>
</html>
