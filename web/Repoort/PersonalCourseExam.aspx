<%@ Page Language="C#" Inherits="Repoort_PersonalCourseExam" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>课程考试成绩</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:RadioButton ID="rbtnNotMust" runat="server" GroupName="kind" Text="选修课程考试" Checked="true" AutoPostBack="true" OnCheckedChanged="rbtnMust_CheckedChanged" />
        <asp:RadioButton ID="rbtnMust" runat="server" GroupName="kind" Text="岗位课程考试" AutoPostBack="true" OnCheckedChanged="rbtnMust_CheckedChanged" />
        <asp:GridView ID="gvAchievement" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10"
            OnRowDataBound="gvAchievement_RowDataBound" EmptyDataText="没有课程考试">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:BoundField DataField="Name" HeaderText="课程名称" />
                <asp:BoundField DataField="ExamMark" HeaderText="成绩" />
                <asp:BoundField DataField="ispass" HeaderText="考试状态" />
                <asp:BoundField DataField="ExamTime" HeaderText="考试时间" />
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
