<%@ Page Language="C#" Inherits="elogin" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>培训系统 - 登录</title>
    <script type="text/javascript">
        function RefreshImage() {
            document.getElementById("imgCode").src = "VerifyCode.aspx?t=" + new Date().getTime();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <h2>培训系统</h2>
    <asp:UpdatePanel ID="upMsg" runat="server">
        <ContentTemplate>
            <asp:Label ID="lblMsg" runat="server" ForeColor="Red" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdateProgress ID="UpdateProgress1" runat="server">
        <ProgressTemplate>正在登录……</ProgressTemplate>
    </asp:UpdateProgress>
    <table>
        <tr>
            <td>用户名：</td>
            <td><asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
                <asp:TextBox ID="txtUser" runat="server" />
            </ContentTemplate></asp:UpdatePanel></td>
        </tr>
        <tr>
            <td>密　码：</td>
            <td><asp:TextBox ID="txtPWD" runat="server" TextMode="Password" /></td>
        </tr>
        <tr>
            <td>验证码：</td>
            <td><asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
                <asp:TextBox ID="tbxCode" runat="server" Width="60" />
            </ContentTemplate></asp:UpdatePanel>
                <img id="imgCode" src="VerifyCode.aspx" alt="验证码" onclick="RefreshImage();" title="看不清？换一张" />
            </td>
        </tr>
        <tr>
            <td></td>
            <td><asp:Button ID="ibtnLogin" runat="server" Text="登录" OnClick="ibtnLogin_Click" />
                <asp:LinkButton ID="lbtnShortCut" runat="server" OnClick="lbtnShortCut_Click">创建桌面快捷方式</asp:LinkButton>
                <a href="Usercenter/UserFP.aspx">忘记密码</a>
            </td>
        </tr>
    </table>
    </form>
</body>
</html>
