<%@ Page Language="C#" Inherits="UserInfo_UserUpdata" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>修改信息</title>
    <script type="text/javascript" src="../js/artDialog.js"></script>
    <script type="text/javascript">
        function ValidateLengths() {
            var name = document.getElementById("txtName").value;
            if (name == "" || name.length > 50) {
                alert("姓名不能为空，且不能超过50个字！");
                return false;
            }
            if (document.getElementById("txtAdd").value.length > 200) {
                alert("地址不能超过200个字！");
                return false;
            }
            return true;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <div>当前位置：个人信息 &gt; 修改信息</div>
    <table>
        <tr><td>姓名：</td><td><asp:TextBox ID="txtName" runat="server" /></td>
            <td rowspan="6" valign="top"><asp:Image ID="imgInfo" runat="server" AlternateText="照片" Width="95" Height="121" /><br />
                <asp:FileUpload ID="uploadImage" runat="server" /><br />（gif或jpg图片）</td></tr>
        <tr><td>英文名：</td><td><asp:TextBox ID="txtEName" runat="server" /></td></tr>
        <tr><td>性别：</td><td>
            <asp:RadioButtonList ID="rblsex" runat="server" RepeatDirection="Horizontal">
                <asp:ListItem Value="M" Text="男" />
                <asp:ListItem Value="F" Text="女" />
            </asp:RadioButtonList></td></tr>
        <tr><td>地址：</td><td><asp:TextBox ID="txtAdd" runat="server" /></td></tr>
        <tr><td>电子邮件：</td><td><asp:TextBox ID="txtEmail" runat="server" /></td></tr>
        <tr><td>电话：</td><td><asp:TextBox ID="txtPhone" runat="server" /></td></tr>
        <tr><td></td><td><asp:Button ID="btnOk" runat="server" Text="保存" OnClick="btnOk_Click" />
            <asp:Button ID="btnset" runat="server" Text="清空" OnClick="btnset_Click" /></td></tr>
    </table>
    </form>
</body>
</html>
