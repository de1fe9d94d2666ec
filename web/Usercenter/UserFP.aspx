<%@ Page Language="C#" Inherits="Usercenter_UserFP" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>忘记密码</title>
    <script type="text/javascript">
        function Determine() {
            if (document.getElementById("userName").value == "" || document.getElementById("userPassword").value == "") {
                alert("请填写用户名和答案！");
                return false;
            }
            return true;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <h3>忘记密码</h3>
    <table>
        <tr><td>用户名：</td><td><input id="userName" type="text" runat="server" /></td></tr>
        <tr><td>提示问题：</td><td>
            <asp:DropDownList ID="ddlIssue" runat="server">
                <asp:ListItem>您的出生地是？</asp:ListItem>
                <asp:ListItem>您母亲的姓名是？</asp:ListItem>
                <asp:ListItem>您父亲的姓名是？</asp:ListItem>
                <asp:ListItem>您就读的小学是？</asp:ListItem>
                <asp:ListItem>您最喜欢的颜色是？</asp:ListItem>
            </asp:DropDownList></td></tr>
        <tr><td>答案：</td><td><input id="userPassword" type="text" runat="server" /></td></tr>
        <tr><td></td><td><asp:Button ID="btnOK" runat="server" Text="确定" OnClick="btnOK_Click" />
            <asp:Button ID="btnc" runat="server" Text="重填" OnClick="btnc_Click" />
            <asp:Label ID="lblTeext" runat="server" ForeColor="Red" /></td></tr>
    </table>
    <a href="../elogin.aspx">返回登录</a>
    </form>
</body>
</html>
