<%@ Page Language="C#" Inherits="Course_SelectServerFile" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>服务器文件</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    当前目录：<asp:Label ID="lblCurrentPath" runat="server" /><br />
    文件名：<asp:TextBox ID="txtTitle" runat="server" />
    <asp:Button ID="btnSearch" runat="server" Text="搜索" OnClick="btnSearch_Click" />
    <br />
    <asp:Button ID="btnRoot" runat="server" Text="根目录" OnClick="btnRoot_Click" />
    <asp:Button ID="btnReturn" runat="server" Text="上一级" OnClick="btnReturn_Click" />
    <asp:Button ID="btnRefresh" runat="server" Text="刷新" OnClick="btnRefresh_Click" />
    <asp:Button ID="btnAddFolder" runat="server" Text="新建文件夹" OnClick="btnAddFolder_Click" />
    <asp:Button ID="btnUpload" runat="server" Text="上传文件" OnClick="btnUpload_Click" />
    <asp:Button ID="btnDownLoad" runat="server" Text="下载" OnClick="btnDownLoad_Click" />
    <asp:Button ID="btnDel" runat="server" Text="删除" OnClick="btnDel_Click" OnClientClick="return confirm('您确定要删除选中的项吗？');" />
    <asp:GridView ID="gvContentInfo" runat="server" AutoGenerateColumns="false" OnRowCommand="gvContentInfo_RowCommand" OnRowDataBound="gvContentInfo_RowDataBound">
        <Columns>
            <asp:TemplateField HeaderText="选择">
                <ItemTemplate><asp:CheckBox ID="chkSel" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="名称">
                <ItemTemplate>
                    <asp:Image ID="imgType" runat="server" />
                    <asp:LinkButton ID="lbtnName" runat="server" CommandName="select" CommandArgument='<%# GetPath(Eval("FullName").ToString()) %>' Text='<%# Eval("Name") %>' />
                    <asp:Label ID="lblFullName" runat="server" Text='<%# GetPath(Eval("FullName").ToString()) %>' style="display:none" />
                    <asp:Label ID="lblHideLength" runat="server" Text='<%# Eval("Length") %>' style="display:none" />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="大小(字节)">
                <ItemTemplate><asp:Label ID="lblLength" runat="server" Text='<%# Eval("Length") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="LastWriteTime" HeaderText="修改时间" />
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate>
                    <asp:LinkButton ID="lbtnLinktocourse" runat="server" CommandName="linktocourse" CommandArgument='<%# GetPath(Eval("FullName").ToString()) %>' Text="设为课件" />
                    <asp:LinkButton ID="lbtnReName" runat="server" CommandName="rename" CommandArgument='<%# Eval("Name") %>' Text="重命名" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    </form>
</body>
</html>
