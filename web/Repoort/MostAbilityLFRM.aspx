<%@ Page Language="C#" Inherits="Repoort_MostAbilityLFRM" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>能力排行</title>
</head>
<body>
    <form id="form1" runat="server">
    <div><asp:Button ID="brnAll" runat="server" Text="全部" OnClick="brnAll_Click" /></div>
    <asp:GridView ID="gvAchievement" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvAchievement_RowDataBound" EmptyDataText="没有达到能力的学员">
        <Columns>
            <asp:TemplateField><ItemTemplate><asp:Image ID="imgPhoto" runat="server" Width="40" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="UserID" HeaderText="学员" />
            <asp:BoundField DataField="Num" HeaderText="达到能力数" />
        </Columns>
    </asp:GridView>
    </form>
</body>
</html>
