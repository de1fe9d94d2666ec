<%@ Page Language="C#" Inherits="Course_CourseLFRM" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>课程资料维护</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <script type="text/javascript" src="/js/CheckSelect.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <div><asp:Label ID="lblnum" runat="server" /></div>
    课程名称：<asp:TextBox ID="txtSearchName" runat="server" />
    课程类别：<asp:DropDownList ID="ddlSearchType" runat="server" />
    状态：<asp:RadioButtonList ID="rblState" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" />
    <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
    <br />
    <asp:Button ID="btnAdd" runat="server" Text="新增课程" OnClick="btnAdd_Click" />
    <asp:Button ID="btnCanUse" runat="server" Text="设为启用" OnClick="btnCanUse_Click" />
    <asp:Button ID="btnDel" runat="server" Text="设为停用" OnClick="btnDel_Click" />
    <asp:GridView ID="gvCourse" runat="server" AutoGenerateColumns="false" DataKeyNames="CourseID" OnRowCommand="gvCourse_RowCommand" OnRowDataBound="gvCourse_RowDataBound">
        <Columns>
            <asp:TemplateField HeaderText="选择">
                <ItemTemplate><asp:CheckBox ID="chkSel" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="CourseName" HeaderText="课程名称" />
            <asp:BoundField DataField="TypeName" HeaderText="课程类别" />
            <asp:BoundField DataField="Minutes" HeaderText="标准课时(分钟)" />
            <asp:BoundField DataField="Credit" HeaderText="学分" />
            <asp:TemplateField HeaderText="要求考试">
                <ItemTemplate><asp:Label ID="lblIsMustExam" runat="server" Text='<%# Eval("IsMustExam") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="状态">
                <ItemTemplate><asp:Label ID="lblState" runat="server" Text='<%# Eval("State") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="LastWriteTime" HeaderText="修改时间" />
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate>
                    <asp:LinkButton ID="lbtnEdit" runat="server" CommandName="editwizard" Text="编辑" />
                    <asp:LinkButton ID="lbtnAdjunct" runat="server" CommandName="adjunct" Text="课件" />
                    <asp:LinkButton ID="lbtnRead" runat="server" CommandName="read" Text="考题" />
                    <asp:LinkButton ID="ibtnDel" runat="server" CommandName="del" Text="删除" />
                    <asp:ImageButton ID="ImageButton4" runat="server" CommandName="del" AlternateText="删除" Visible="false" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
