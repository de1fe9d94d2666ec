<%@ Page Language="C#" Inherits="Authority_Organization" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>机构维护</title>
    <script type="text/javascript" src="../js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <asp:HiddenField ID="hideId" runat="server" Value="0" />
            <table>
                <tr>
                    <td>机构类型：</td>
                    <td><asp:DropDownList ID="ddlTree" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTree_SelectedIndexChanged" /></td>
                </tr>
                <tr>
                    <td>所属机构：</td>
                    <td><asp:DropDownList ID="ddlOrg" runat="server" /></td>
                </tr>
                <tr>
                    <td>中文名称：</td>
                    <td><asp:TextBox ID="txtCName" runat="server" /></td>
                </tr>
                <tr>
                    <td>英文名称：</td>
                    <td><asp:TextBox ID="txtEName" runat="server" /></td>
                </tr>
                <tr>
                    <td>简称：</td>
                    <td><asp:TextBox ID="txtSName" runat="server" /></td>
                </tr>
                <tr>
                    <td>排序：</td>
                    <td><asp:TextBox ID="txtSortHeight" runat="server" /></td>
                </tr>
                <tr>
                    <td>状态：</td>
                    <td>
                        <asp:RadioButton ID="rbtnActive" runat="server" GroupName="active" Text="启用" />
                        <asp:RadioButton ID="rbtnDeActive" runat="server" GroupName="active" Text="停用" />
                    </td>
                </tr>
            </table>
            <asp:Button ID="btnAdd" runat="server" Text="新增" OnClick="btnAdd_Click" />
            <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
            <asp:Button ID="btnDel" runat="server" Text="删除" OnClick="btnDel_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
    </form>
</body>
</html>
