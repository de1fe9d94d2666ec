<%@ Page Language="C#" Inherits="Course_lkCourseInfo" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>课程申请信息</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <script type="text/javascript">
        function myClose() {
            if (window.opener && window.opener.refreshList) window.opener.refreshList();
            window.close();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <table>
        <tr><td>申请人：</td><td><asp:Label ID="lblUser" runat="server" /></td></tr>
        <tr><td>申请理由：</td><td><asp:Label ID="lblYY" runat="server" /></td></tr>
        <tr><td>审核状态：</td><td><asp:Label ID="lblZT" runat="server" /></td></tr>
        <tr id="trNYY" runat="server"><td>不通过原因：</td><td><asp:Label ID="lblNYY" runat="server" /></td></tr>
    </table>
    <asp:Button ID="btnYes" runat="server" Text="通过" OnClick="btnYes_Click" />
    <asp:Button ID="btnNo" runat="server" Text="不通过" OnClick="btnNo_Click" />
    <input type="button" value="关闭" onclick="window.close();" />
    </form>
</body>
</html>
