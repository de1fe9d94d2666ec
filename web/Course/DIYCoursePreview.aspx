<%@ Page Language="C#" Inherits="Course_DIYCoursePreview" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>自建课程</title>
</head>
<body>
    <form id="form1" runat="server">
    课程名称：<asp:TextBox ID="txtSearchName" runat="server" />
    课程类别：<asp:DropDownList ID="ddlSearchType" runat="server" />
    状态：<asp:RadioButtonList ID="rblState" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" />
    <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
    <asp:GridView ID="gvCourse" runat="server" AutoGenerateColumns="false" DataKeyNames="CourseID" AllowPaging="true" PageSize="10" PagerSettings-Visible="false" OnRowCommand="gvCourse_RowCommand" OnRowDataBound="gvCourse_RowDataBound">
        <Columns>
            <asp:BoundField DataField="Name" HeaderText="课程名称" />
            <asp:BoundField DataField="TypeName" HeaderText="课程类别" />
            <asp:BoundField DataField="Minutes" HeaderText="标准课时(分钟)" />
            <asp:BoundField DataField="Credit" HeaderText="学分" />
            <asp:TemplateField HeaderText="要求考试">
                <ItemTemplate><asp:Label ID="lblIsMustExam" runat="server" Text='<%# Eval("IsMustExam") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="状态">
                <ItemTemplate><asp:Label ID="lblState" runat="server" Text='<%# Eval("State") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate><asp:LinkButton ID="lbtnShow" runat="server" CommandName="show" Text="查看" /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
