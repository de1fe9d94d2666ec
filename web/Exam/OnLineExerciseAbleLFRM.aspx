<%@ Page Language="C#" Inherits="Exam_OnLineExerciseAbleLFRM" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>能力练习</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:GridView ID="gvAchievement" runat="server" AutoGenerateColumns="false" DataKeyNames="CourseID" AllowPaging="true" PageSize="10"
            OnRowCommand="gvAchievement_RowCommand" OnRowDataBound="gvAchievement_RowDataBound" EmptyDataText="没有可练习的课程">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:BoundField DataField="Name" HeaderText="课程" />
                <asp:BoundField DataField="Descrip" HeaderText="课程简介" />
                <asp:TemplateField HeaderText="操作">
                    <ItemTemplate><asp:LinkButton ID="ibtnEdit" runat="server" Text="开始练习" CommandName="add" /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" OnPageChanging="AspNetPager1_PageChanging" />
        <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
    </form>
</body>
</html>
