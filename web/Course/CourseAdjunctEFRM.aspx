<%@ Page Language="C#" Inherits="Course_CourseAdjunctEFRM" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>修改课件</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    所属课程：<asp:DropDownList ID="ddlCourseID" runat="server" /><br />
    课件名称：<asp:TextBox ID="txtName" runat="server" MaxLength="255" /><br />
    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
    <asp:Button ID="btnReturn" runat="server" Text="关闭" OnClick="btnReturn_Click" />
    </form>
</body>
</html>
