<%@ Page Language="C#" Inherits="Exam_UserSelectAbleMark" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>能力考试成绩</title>
</head>
<body>
    <form id="form1" runat="server">
        执照：<asp:DropDownList ID="ddlAble" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlAble_SelectedIndexChanged" />
        <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
        <asp:GridView ID="gvAchievement" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" OnRowDataBound="gvAchievement_RowDataBound"
            EmptyDataText="没有考试成绩">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:BoundField DataField="AbleName" HeaderText="能力" />
                <asp:BoundField DataField="UserID" HeaderText="姓名" />
                <asp:BoundField DataField="ExamName" HeaderText="考试名称" />
                <asp:BoundField DataField="CourseName" HeaderText="课程" />
                <asp:TemplateField HeaderText="考试时间"><ItemTemplate><asp:Label ID="lblTime" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="成绩"><ItemTemplate><asp:Label ID="lblMark" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="是否通过"><ItemTemplate><asp:Label ID="lblPass" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="ExamID" HeaderText="考试ID" />
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
