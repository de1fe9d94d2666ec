<%@ Page Language="C#" Inherits="Usercenter_GetBackPWDEFRM" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>密码提示问题</title>
    <script type="text/javascript">
        function Determine() {
            if (document.getElementById("txtAnswer").value.replace(/\s/g, "") == "") {
                alert("请填写答案！");
                return false;
            }
            return confirm("提示问题设置后不能修改，确定保存吗？");
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <div>当前位置：个人信息 &gt; 密码提示问题</div>
    <asp:HiddenField ID="hfo" runat="server" />
    <table>
        <tr><td>提示问题：</td><td>
            <asp:DropDownList ID="ddlIssue" runat="server">
                <asp:ListItem>您的出生地是？</asp:ListItem>
                <asp:ListItem>您母亲的姓名是？</asp:ListItem>
                <asp:ListItem>您父亲的姓名是？</asp:ListItem>
                <asp:ListItem>您就读的小学是？</asp:ListItem>
                <asp:ListItem>您最喜欢的颜色是？</asp:ListItem>
            </asp:DropDownList></td></tr>
        <tr><td>答案：</td><td><asp:TextBox ID="txtAnswer" runat="server" /></td></tr>
        <tr><td></td><td><asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
            <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" /></td></tr>
    </table>
    </form>
</body>
</html>
