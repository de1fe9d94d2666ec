<%@ Page Language="C#" Inherits="Career_LicenseStatisticsInfo" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>证书详情</title>
</head>
<body>
    <form id="form1" runat="server">
    <table>
        <tr><td>证书名称：</td><td><asp:Label ID="lblName" runat="server" /></td></tr>
        <tr><td>证书说明：</td><td><asp:Label ID="lblDescrip" runat="server" /></td></tr>
    </table>
    <asp:GridView ID="gvLicense" runat="server" AutoGenerateColumns="false" EmptyDataText="该证书没有所需能力">
        <Columns>
            <asp:BoundField DataField="Name" HeaderText="所需能力" />
            <asp:BoundField DataField="CourseNum" HeaderText="课程数" />
            <asp:TemplateField HeaderText="是否达到">
                <ItemTemplate><%# Eval("State").ToString() == "1" ? "已达到" : "未达到" %></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    </form>
</body>
</html>
