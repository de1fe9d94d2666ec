<%@ Page Language="C#" Inherits="Exam_JoinAbleExamLFRM" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>能力考试</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:GridView ID="gvAchievement" runat="server" AutoGenerateColumns="false" DataKeyNames="CourseID,ExamID,AbleID" AllowPaging="true" PageSize="10"
            OnRowCommand="gvAchievement_RowCommand" OnRowDataBound="gvAchievement_RowDataBound" EmptyDataText="没有能力考试">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:BoundField DataField="AbleName" HeaderText="能力" />
                <asp:BoundField DataField="ExamName" HeaderText="考试名称" />
                <asp:BoundField DataField="ExamMark" HeaderText="成绩" />
                <asp:BoundField DataField="IsPass" HeaderText="是否通过" />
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
