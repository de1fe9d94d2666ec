<%@ Page Language="C#" Inherits="UserInfo_userEFRM" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>用户信息</title>
    <script type="text/javascript" src="../js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <div>当前位置：用户管理 &gt; 用户信息</div>
    <asp:HiddenField ID="hideId" runat="server" Value="0" />
    <table>
        <tr>
            <td valign="top">
                <table>
                    <tr><td>登录名：</td><td><asp:TextBox ID="txtLoginName" runat="server" /></td></tr>
                    <tr><td>中文名：</td><td><asp:TextBox ID="txtCName" runat="server" /></td></tr>
                    <tr><td>性别：</td><td>
                        <asp:DropDownList ID="ddlSex" runat="server">
                            <asp:ListItem Value="M" Text="男" />
                            <asp:ListItem Value="F" Text="女" />
                        </asp:DropDownList></td></tr>
                    <tr><td>状态：</td><td>
                        <asp:RadioButton ID="rbtnActive" runat="server" GroupName="active" Text="激活" Checked="true" />
                        <asp:RadioButton ID="rbtnDeActive" runat="server" GroupName="active" Text="停用" /></td></tr>
                    <tr><td>所属：</td><td>
                        <asp:Label ID="lblPosition" runat="server" />
                        <asp:Label ID="lblPositionId" runat="server" style="display:none" /><br />
                        （在右边的机构树中选择底层机构）</td></tr>
                    <tr><td></td><td>
                        <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
                        <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" /></td></tr>
                </table>
            </td>
            <td valign="top">
                组织机构<asp:DropDownList ID="ddlDepartment" runat="server" Visible="false" OnSelectedIndexChanged="ddlDepartment_SelectedIndexChanged" /><br />
                <asp:TreeView ID="TreeView1" runat="server" OnSelectedNodeChanged="TreeView1_SelectedNodeChanged" />
            </td>
        </tr>
    </table>
    </form>
</body>
</html>
