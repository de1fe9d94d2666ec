<%@ Page Language="C#" Inherits="Exam_AddExamLFRM" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>课程考试</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:RadioButton ID="rbtnNotMust" runat="server" GroupName="kind" Text="选修课程考试" Checked="true" AutoPostBack="true" OnCheckedChanged="rbtnMust_CheckedChanged" />
        <asp:RadioButton ID="rbtnMust" runat="server" GroupName="kind" Text="岗位课程考试" AutoPostBack="true" OnCheckedChanged="rbtnMust_CheckedChanged" />
        <asp:GridView ID="gvAchievement" runat="server" AutoGenerateColumns="false" DataKeyNames="CourseID,ExamID" AllowPaging="true" PageSize="10"
            OnRowCommand="gvAchievement_RowCommand" OnRowDataBound="gvAchievement_RowDataBound" EmptyDataText="没有课程考试">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:BoundField DataField="Name" HeaderText="课程名称" />
                <asp:BoundField DataField="AuditTime" HeaderText="可考日期" />
                <asp:BoundField DataField="ExamTime" HeaderText="考试时间" />
                <asp:TemplateField HeaderText="成绩">
                    <ItemTemplate><asp:Label ID="lblExamMark" runat="server" Text='<%# Eval("ExamMark") %>' /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="是否通过">
                    <ItemTemplate><asp:Label ID="lblIsPass" runat="server" Text='<%# Convert.ToString(Eval("ispass")) == "" ? "&" + "nbsp;" : Eval("ispass").ToString() %>' /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="ExamDate" HeaderText="申请通过后天数" />
                <asp:BoundField DataField="ExamID" HeaderText="考试" />
                <asp:BoundField DataField="IsCanRetry" HeaderText="允许重考" />
                <asp:BoundField DataField="CourseID" HeaderText="课程" />
                <asp:TemplateField HeaderText="操作">
                    <ItemTemplate><asp:LinkButton ID="ibtnEdit" runat="server" Text="参加考试" /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" OnPageChanging="AspNetPager1_PageChanging" />
        <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
    </form>
</body>
</html>
