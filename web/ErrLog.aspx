<%@ Page Language="C#" Inherits="ErrLog" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>错误日志</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3>错误日志（近一年）</h3>
    <asp:GridView ID="gvFiles" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvFiles_RowDataBound" EmptyDataText="暂无日志文件">
        <Columns>
            <asp:TemplateField HeaderText="文件">
                <ItemTemplate><asp:HyperLink ID="hlURL" runat="server" Target="_blank" Text='<%# Eval("Name") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="Length" HeaderText="大小(字节)" />
            <asp:BoundField DataField="LastWriteTime" HeaderText="修改时间" />
        </Columns>
    </asp:GridView>
    </form>
</body>
</html>
