<%@ Page Language="C#" Inherits="Course_ApplyCourseLFRM" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>课程申请</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <script type="text/javascript">
        function showEdit(id) {
            window.open("ApplyCourseEFRM.aspx?planid=" + id, "applyCourse", "width=500,height=300");
        }
        // 申请窗口关闭后刷新列表
        function refreshList() {
            document.getElementById("<%= btnArtRefresh.ClientID %>").click();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <div id="PartOne" runat="server">
        课程名称：<input type="text" id="txtCourseName" runat="server" />
        课程类别：<asp:DropDownList ID="ddlSearchType" runat="server" />
        <asp:Button ID="btnSelect" runat="server" Text="查询" OnClick="btnSelect_Click" />
        <asp:Button ID="btnArtRefresh" runat="server" Text="刷新" OnClick="btnArtRefresh_Click" />
        <br />
        <asp:RadioButton ID="rdbAll" runat="server" GroupName="range" Text="全部课程" Checked="true" AutoPostBack="true" OnCheckedChanged="rdbAll_CheckedChanged" />
        <asp:RadioButton ID="rdbHot" runat="server" GroupName="range" Text="热门课程" AutoPostBack="true" OnCheckedChanged="rdbHot_CheckedChanged" />
        <asp:RadioButton ID="rdbMy" runat="server" GroupName="range" Text="我的课程" AutoPostBack="true" OnCheckedChanged="rdbMy_CheckedChanged" />
        <asp:GridView ID="gvCourse" runat="server" AutoGenerateColumns="false" DataKeyNames="CourseID" AllowPaging="true" PageSize="10"
            OnRowCommand="gvCourse_RowCommand" OnRowDataBound="gvCourse_RowDataBound">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:TemplateField HeaderText="课程名称">
                    <ItemTemplate>
                        <asp:Label ID="lblCourseID" runat="server" Text='<%# Eval("CourseID") %>' style="display:none" />
                        <asp:Label ID="lblCourseName" runat="server" Text='<%# Eval("Name") %>' />
                    </ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="课程类别">
                    <ItemTemplate><%# GetCourseTypeName(Eval("TypeID").ToString()) %></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="Minutes" HeaderText="标准课时(分钟)" />
                <asp:BoundField DataField="Credit" HeaderText="学分" />
                <asp:TemplateField HeaderText="要求考试">
                    <ItemTemplate><%# GetExamCheck(Eval("IsMustExam").ToString()) %></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="状态">
                    <ItemTemplate><%# GetCState(Eval("State").ToString()) %></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="操作">
                    <ItemTemplate>
                        <asp:LinkButton ID="ibtnEdit" runat="server" CommandName="edit1" Text="申请" />
                        <asp:Label ID="lblYSQ" runat="server" Visible="false" />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </div>
    <div id="PartTwo" runat="server" style="display:none">
        申请理由：<asp:TextBox ID="txtApplyCourseAetiology" runat="server" TextMode="MultiLine" Rows="4" Columns="40" /><br />
        <asp:Button ID="btnEnter" runat="server" Text="提交申请" OnClick="btnEnter_Click" />
        <asp:Button ID="btncancel" runat="server" Text="取消" OnClick="btncancel_Click" />
    </div>
    </form>
</body>
</html>
