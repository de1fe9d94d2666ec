<%@ Page Language="C#" Inherits="Course_ApplyCourseEFRM" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>申请课程</title>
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
    申请理由：<br />
    <asp:TextBox ID="txtApplyCourseAetiology" runat="server" TextMode="MultiLine" Rows="5" Columns="50" /><br />
    <asp:Button ID="btnYes" runat="server" Text="提交申请" OnClick="btnYes_Click" />
    <input type="button" value="关闭" onclick="window.close();" />
    </form>
</body>
</html>
