<%@ Page Language="C#" Inherits="Course_CourseInfo" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>课程详细信息</title>
</head>
<body>
    <form id="form1" runat="server">
    <table>
        <tr><td rowspan="5"><asp:Image ID="Image1" runat="server" Width="95" Height="121" AlternateText="课程图片" /></td>
            <td>课程名称：</td><td><asp:Label ID="lblName" runat="server" /></td></tr>
        <tr><td>课程类别：</td><td><asp:Label ID="lblType" runat="server" /></td></tr>
        <tr><td>标准课时(分钟)：</td><td><asp:Label ID="lblLessons" runat="server" /></td></tr>
        <tr><td>学分：</td><td><asp:Label ID="lblCredit" runat="server" /></td></tr>
        <tr><td>费用：</td><td><asp:Label ID="lblCost" runat="server" /></td></tr>
        <tr><td></td><td>要求考试：</td><td><asp:Label ID="lblIsMustExam" runat="server" /></td></tr>
        <tr><td></td><td>状态：</td><td><asp:Label ID="lblState" runat="server" /></td></tr>
        <tr><td></td><td>课程描述：</td><td><asp:Label ID="lblDescrip" runat="server" /></td></tr>
        <tr><td></td><td>备注：</td><td><asp:Label ID="lblRemark" runat="server" /></td></tr>
    </table>
    <p>课件：</p>
    <table>
        <tr>
        <asp:Repeater ID="rptCourseAdjunctList" runat="server" OnItemDataBound="Repeater1_ItemDataBound">
            <ItemTemplate><td><%# Eval("FileName") %>（<%# Eval("FileType") %>）</td></ItemTemplate>
        </asp:Repeater>
        </tr>
    </table>
    </form>
</body>
</html>
