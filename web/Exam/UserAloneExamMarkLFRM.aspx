<%@ Page Language="C#" Inherits="Exam_UserAloneExamMarkLFRM" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>单独考试成绩</title>
</head>
<body>
    <form id="form1" runat="server">
        考试名称：<asp:TextBox ID="txtCourseName" runat="server" />
        考试：<asp:DropDownList ID="ddlCourseName" runat="server" AppendDataBoundItems="true" DataSourceID="odsExam" DataValueField="ExamID" DataTextField="ExamName">
            <asp:ListItem Value="0">全部考试</asp:ListItem>
        </asp:DropDownList>
        <asp:ObjectDataSource ID="odsExam" runat="server" TypeName="LMS.BFL.ExemOptionsSettingBFL" SelectMethod="GetAloneExemSetDataSet">
            <SelectParameters><asp:Parameter Name="strWhere" Type="String" DefaultValue="" ConvertEmptyStringToNull="false" /></SelectParameters>
        </asp:ObjectDataSource>
        <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
        <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
        <asp:GridView ID="gvAchievement" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" OnRowDataBound="gvAchievement_RowDataBound"
            EmptyDataText="没有考试成绩">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:BoundField DataField="ExamName" HeaderText="考试名称" />
                <asp:BoundField DataField="ExamMark" HeaderText="成绩" />
                <asp:BoundField DataField="ispass" HeaderText="是否通过" />
                <asp:BoundField DataField="StartTime" HeaderText="开始时间" />
                <asp:BoundField DataField="EndTime" HeaderText="结束时间" />
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
