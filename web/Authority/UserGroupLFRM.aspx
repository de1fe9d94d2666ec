<%@ Page Language="C#" Inherits="Authority_UserGroupLFRM" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>用户组管理</title>
    <script type="text/javascript" src="../js/artDialog.js"></script>
    <script type="text/javascript" src="../js/CheckSelect.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <asp:Button ID="btnAdd" runat="server" Text="新增" OnClick="btnAdd_Click" />
    <asp:Button ID="btnDel" runat="server" Text="删除" OnClick="btnDel_Click" />
    <asp:GridView ID="gvUserGroup" runat="server" AutoGenerateColumns="false" DataKeyNames="ID"
        OnRowEditing="gvUserGroup_RowEditing" OnRowCancelingEdit="gvUserGroup_RowCancelingEdit" OnRowUpdating="gvUserGroup_RowUpdating">
        <Columns>
            <asp:TemplateField>
                <ItemTemplate><asp:CheckBox ID="chkSel" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="中文名">
                <ItemTemplate><%# Eval("CName") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtCName" runat="server" Text='<%# Eval("CName") %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="英文名">
                <ItemTemplate><%# Eval("EName") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtEName" runat="server" Text='<%# Eval("EName") %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="备注">
                <ItemTemplate><%# Eval("Remark") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtRemark" runat="server" Text='<%# Eval("Remark") %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="启用">
                <ItemTemplate><%# (bool)Eval("IsActive") ? "是" : "否" %></ItemTemplate>
                <EditItemTemplate><asp:CheckBox ID="cboxIsActive" runat="server" Checked='<%# Eval("IsActive") %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:CommandField ShowEditButton="true" EditText="编辑" UpdateText="保存" CancelText="取消" />
        </Columns>
    </asp:GridView>
    </form>
</body>
</html>
