<%@ Page Language="C#" Inherits="Course_CoursePreview" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>课程预览</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <table>
        <tr><td>课程名称：</td><td><asp:Label ID="lblCouseName" runat="server" /></td>
            <td rowspan="5"><img id="imgView" runat="server" alt="课程图片" width="95" height="121" /></td></tr>
        <tr><td>课程类别：</td><td><asp:Label ID="lblTypeName" runat="server" /></td></tr>
        <tr><td>标准课时(分钟)：</td><td><asp:Label ID="lblMin" runat="server" /></td></tr>
        <tr><td>可以申请：</td><td><asp:Label ID="lblIsCanApply" runat="server" /></td></tr>
        <tr><td>要求考试：</td><td><asp:Label ID="lblIsExam" runat="server" /></td></tr>
    </table>
    <p>课件：</p>
    <asp:GridView ID="gvCourseAdjunct" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" OnRowDataBound="gvCourseAdjunct_RowDataBound" EmptyDataText="没有课件">
        <Columns>
            <asp:BoundField DataField="FileName" HeaderText="课件名称" />
            <asp:BoundField DataField="FileType" HeaderText="类型" />
        </Columns>
    </asp:GridView>
    <p>试题：共 <asp:Label ID="lblTNum" runat="server" /> 题；单选 <asp:Label ID="lblTNum1" runat="server" />，多选 <asp:Label ID="lblTNum2" runat="server" />，判断 <asp:Label ID="lblTNum3" runat="server" />，问答 <asp:Label ID="lblTNum4" runat="server" />，填空 <asp:Label ID="lblTNum5" runat="server" /></p>
    <asp:Button ID="btnOn" runat="server" Text="设为启用" OnClick="btnOn_Click" />
    <asp:Button ID="btnOff" runat="server" Text="设为停用" OnClick="btnOff_Click" />
    </form>
</body>
</html>
