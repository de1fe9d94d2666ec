<%@ Page Language="C#" Inherits="Exam_AddJobExam" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>面试考生登记</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>面试考生登记</h3>
        <table>
            <tr><td>应聘岗位：</td><td><asp:DropDownList ID="ddlPost" runat="server" /></td></tr>
            <tr><td>姓名：</td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
            <tr><td>身份证号：</td><td><asp:TextBox ID="txtNum" runat="server" /></td></tr>
            <tr><td>联系电话：</td><td><asp:TextBox ID="txtTel" runat="server" /></td></tr>
            <tr><td></td><td><asp:Button ID="btnAdd" runat="server" Text="下一步" OnClick="btnAdd_Click" /></td></tr>
        </table>
    </form>
</body>
</html>
