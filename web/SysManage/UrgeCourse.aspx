<%@ Page Language="C#" Inherits="SysManage_UrgeCourse" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>督促学习课程</title>
</head>
<body>
    <form id="form1" runat="server">
    <asp:Button ID="btnUrge" runat="server" Text="督促" OnClick="btnUrge_Click" />
    </form>
</body>
</html>
