<%@ Page Language="C#" Inherits="Course_SelectOrgCourse" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>岗位课程设置</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <table>
        <tr>
            <td valign="top">
                组织机构（绿色为岗位）<br />
                <asp:TreeView ID="TreeView1" runat="server" ExpandDepth="-1" OnSelectedNodeChanged="TreeView1_SelectedNodeChanged" />
            </td>
            <td valign="top">
                <table id="tableCourse" runat="server" visible="false">
                    <tr>
                        <td colspan="3">岗位：<asp:Label ID="lblPosition" runat="server" /><asp:Label ID="lblPositionId" runat="server" style="display:none" /></td>
                    </tr>
                    <tr>
                        <td colspan="3">课程类别：<asp:RadioButtonList ID="rbtnListCourseType" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="rbtnListCourseType_SelectedIndexChanged" /><br />
                            课程名称：<asp:TextBox ID="txtCourseName" runat="server" />
                            <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" /></td>
                    </tr>
                    <tr>
                        <td>可选课程<br /><asp:ListBox ID="lstLeftList" runat="server" SelectionMode="Multiple" Rows="12" Width="220px" /></td>
                        <td>
                            <asp:Button ID="btnToRight" runat="server" Text="&gt;" OnClick="btnToRight_Click" /><br />
                            <asp:Button ID="btnToRightAll" runat="server" Text="&gt;&gt;" OnClick="btnToRightAll_Click" /><br />
                            <asp:Button ID="btnToLeft" runat="server" Text="&lt;" OnClick="btnToLeft_Click" /><br />
                            <asp:Button ID="btnToLeftAll" runat="server" Text="&lt;&lt;" OnClick="btnToLeftAll_Click" />
                        </td>
                        <td>岗位课程<br /><asp:ListBox ID="lstRightList" runat="server" SelectionMode="Multiple" Rows="12" Width="220px" /></td>
                    </tr>
                    <tr>
                        <td colspan="3"><asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" /></td>
                    </tr>
                </table>
            </td>
        </tr>
    </table>
    </form>
</body>
</html>
