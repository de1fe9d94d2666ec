<%@ Page Language="C#" Inherits="UserInfo_UserInfoUpdata" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>密码修改</title>
    <script type="text/javascript" src="../js/artDialog.js"></script>
    <script type="text/javascript">
        function Determine() {
            if (document.getElementById("txtPasswordOne").value == "" || document.getElementById("txtPasswordTwo").value == "") {
                alert("请填写旧密码和新密码！");
                return false;
            }
            return true;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <div>当前位置：个人信息 &gt; 密码修改</div>
    <table>
        <tr><td>旧密码：</td><td><asp:TextBox ID="txtPasswordOne" runat="server" TextMode="Password" /></td></tr>
        <tr><td>新密码：</td><td><input id="txtPasswordTwo" type="password" runat="server" /></td></tr>
        <tr><td>确认新密码：</td><td><asp:TextBox ID="txtPasswordThree" runat="server" TextMode="Password" /></td></tr>
        <tr><td></td><td><asp:Button ID="btnOk" runat="server" Text="确定" OnClick="btnOk_Click" />
            <asp:Label ID="lblinfo" runat="server" ForeColor="Red" /></td></tr>
    </table>
    </form>
</body>
</html>
