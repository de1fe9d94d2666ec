<%@ Page Language="C#" Inherits="Exam_JoinAloneExamLFRM" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>单独考试</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:GridView ID="gvAchievement" runat="server" AutoGenerateColumns="false" DataKeyNames="ExamID" AllowPaging="true" PageSize="10"
            OnRowCommand="gvAchievement_RowCommand" OnRowDataBound="gvAchievement_RowDataBound" EmptyDataText="没有单独考试">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:BoundField DataField="ExamName" HeaderText="考试名称" />
                <asp:BoundField DataField="StartTime" HeaderText="开始时间" />
                <asp:BoundField DataField="EndTime" HeaderText="结束时间" />
                <asp:BoundField DataField="ExamMark" HeaderText="成绩" />
                <asp:BoundField DataField="ispass" HeaderText="是否通过" />
                <asp:BoundField DataField="ExamTime" HeaderText="考试时长（分钟）" />
                <asp:BoundField DataField="state" HeaderText="启用" />
                <asp:TemplateField HeaderText="操作">
                    <ItemTemplate><asp:LinkButton ID="ibtnEdit" runat="server" Text="参加考试" CommandName="add" /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" OnPageChanging="AspNetPager1_PageChanging" />
        <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
    </form>
</body>
</html>
