<%@ Page Language="C#" Inherits="Authority_UserGroupRight" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>权限分配</title>
    <script type="text/javascript" src="../js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            用户组：<asp:Label ID="lblUserGroupName" runat="server" />
            模块：<asp:DropDownList ID="ddlModule" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlModule_SelectedIndexChanged" />
            <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
            <asp:GridView ID="gvFuncation" runat="server" ClientIDMode="AutoID" AutoGenerateColumns="false" OnRowDataBound="gvFuncation_RowDataBound" OnRowCommand="gvFuncation_RowCommand">
                <Columns>
                    <asp:TemplateField HeaderText="功能（点击全选）">
                        <ItemTemplate>
                            <asp:Image ID="imgP" runat="server" />
                            <asp:LinkButton ID="lbtnName" runat="server" CommandName="checkall" CommandArgument="1" Text='<%# Eval("CName") %>' />
                            <asp:Label ID="lbFunId" runat="server" Text='<%# Eval("ID") %>' Visible="false" />
                            <asp:Label ID="lbFunCode" runat="server" Text='<%# Eval("FunCode") %>' Visible="false" />
                            <asp:Label ID="lbPreFunId" runat="server" Text='<%# Eval("PreID") %>' Visible="false" />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="操作">
                        <ItemTemplate><asp:CheckBoxList ID="chkAction" runat="server" RepeatDirection="Horizontal" /></ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    </form>
</body>
</html>
