<%@ Page Language="C#" Inherits="Exam_UserPlanCourseExam" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>计划考试成绩</title>
</head>
<body>
    <form id="form1" runat="server">
        计划：<asp:DropDownList ID="ddlAble" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
        <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
        <asp:GridView ID="gvAchievement" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" OnRowDataBound="gvAchievement_RowDataBound"
            EmptyDataText="没有考试成绩">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:BoundField DataField="PlanName" HeaderText="计划名称" />
                <asp:BoundField DataField="ExamName" HeaderText="考试名称" />
                <asp:BoundField DataField="ExamMark" HeaderText="成绩" />
                <asp:BoundField DataField="ispass" HeaderText="是否通过" />
                <asp:BoundField DataField="ExamTime" HeaderText="考试时间" />
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
