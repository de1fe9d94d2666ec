<%@ Page Language="C#" Inherits="Exam_JoinPlanHomeWorkLFRM" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>计划作业</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:GridView ID="gvAchievement" runat="server" AutoGenerateColumns="false" DataKeyNames="HomeWorkID" AllowPaging="true" PageSize="10"
            OnRowCommand="gvAchievement_RowCommand" OnRowDataBound="gvAchievement_RowDataBound" EmptyDataText="没有计划作业">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:BoundField DataField="HomeWorkName" HeaderText="作业名称" />
                <asp:BoundField DataField="ExamMark" HeaderText="成绩" />
                <asp:BoundField DataField="PlanName" HeaderText="培训计划" />
                <asp:BoundField DataField="Configured" HeaderText="配置" Visible="false" />
                <asp:BoundField DataField="State" HeaderText="启用" Visible="false" />
                <asp:TemplateField HeaderText="操作">
                    <ItemTemplate><asp:LinkButton ID="ibtnEdit" runat="server" Text="做作业" CommandName="add" /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" OnPageChanging="AspNetPager1_PageChanging" />
        <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
    </form>
</body>
</html>
