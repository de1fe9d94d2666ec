<%@ Page Language="C#" Inherits="Exam_AllUserPlanExamMarkLFRM" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>计划考试成绩</title>
</head>
<body>
    <form id="form1" runat="server">
        计划：<asp:DropDownList ID="ddlAble" runat="server" AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="ddlAble_SelectedIndexChanged">
            <asp:ListItem Value="0">请选择计划</asp:ListItem>
        </asp:DropDownList>
        <asp:Button ID="btnExcel" runat="server" Text="导出Excel" OnClick="btnExcel_Click" />
        <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
        <asp:GridView ID="gvAchievement" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" OnRowDataBound="gvAchievement_RowDataBound"
            EmptyDataText="没有考试成绩">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:BoundField DataField="planname" HeaderText="计划名称" />
                <asp:BoundField DataField="examname" HeaderText="考试名称" />
                <asp:BoundField DataField="userid" HeaderText="姓名" />
                <asp:TemplateField HeaderText="考试时间"><ItemTemplate><asp:Label ID="lblTime" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="成绩"><ItemTemplate><asp:Label ID="lblMark" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="是否通过"><ItemTemplate><asp:Label ID="lblPass" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="examid" HeaderText="考试ID" />
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
