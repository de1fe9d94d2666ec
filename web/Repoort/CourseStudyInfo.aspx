<%@ Page Language="C#" Inherits="Repoort_CourseStudyInfo" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>课程学习总揽</title>
</head>
<body>
    <form id="form1" runat="server">
    <div><asp:Label ID="lblnum" runat="server" /></div>
    <div>
        课程名称：<asp:TextBox ID="txtCourseName" runat="server" />
        学员（姓名-登录名-编号）：<asp:TextBox ID="txtUserName" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
    </div>
    <asp:GridView ID="gvAchievement" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" PagerSettings-Visible="false"
        OnRowDataBound="gvAchievement_RowDataBound" OnRowCommand="gvAchievement_RowCommand" EmptyDataText="没有学习记录">
        <Columns>
            <asp:TemplateField HeaderText="学员">
                <ItemTemplate>
                    <asp:Label ID="lblUserName" runat="server" />
                    <asp:Label ID="lblUserId" runat="server" Text='<%# Eval("userid") %>' Visible="false" />
                    <asp:Label ID="lblCourseId" runat="server" Text='<%# Eval("Courseid") %>' Visible="false" />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="CourseName" HeaderText="课程名称" />
            <asp:TemplateField HeaderText="标准学时(分钟)">
                <ItemTemplate><asp:Label ID="lblStandardTime" runat="server" Text='<%# Eval("StandardTime") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="已学时间(分钟)">
                <ItemTemplate><asp:Label ID="lblTotalTime" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="学习进度">
                <ItemTemplate><asp:Label ID="lblProgress" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="最后学习时间">
                <ItemTemplate><asp:Label ID="lblLastLearnTime" runat="server" /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="20" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
