<%@ Page Language="C#" Inherits="KnowledgeClassManage_P" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>知识类别</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <div>我的知识类别</div>
    <asp:Button ID="btnAdd" runat="server" Text="添加类别" OnClick="btnAdd_Click" />
    <asp:GridView ID="gridView" runat="server" AutoGenerateColumns="false" DataKeyNames="ID"
        OnRowDataBound="gridView_RowDataBound" OnRowEditing="gridView_RowEditing" OnRowCancelingEdit="gridView_RowCancelingEdit"
        OnRowUpdating="gridView_RowUpdating" OnRowDeleting="gridView_RowDeleting">
        <Columns>
            <asp:TemplateField HeaderText="类别名称">
                <ItemTemplate> <asp:Label ID="lblClassName" runat="server" Text='<%# Eval("ClassName") %>' /></ItemTemplate>
                <EditItemTemplate> <asp:TextBox ID="txtEditClassName" runat="server" MaxLength="100" Text='<%# Eval("ClassName") %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:CommandField HeaderText="修改" ShowEditButton="true" EditText="修改" UpdateText="保存" CancelText="取消" />
            <asp:CommandField HeaderText="删除" ShowDeleteButton="true" DeleteText="删除" />
        </Columns>
        <EmptyDataTemplate>还没有类别。</EmptyDataTemplate>
    </asp:GridView>
    <div id="LayerAll" runat="server" style="display:none"></div>
    <div id="LayerShow" runat="server" style="display:none">
        类别名称：<asp:TextBox ID="txtClassName" runat="server" MaxLength="100" />
        <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="取消" OnClick="btnCancel_Click" />
    </div>
    </form>
</body>
</html>
