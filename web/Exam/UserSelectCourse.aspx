<%@ Page Language="C#" Inherits="Exam_UserSelectCourse" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>课程考试成绩</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:RadioButton ID="rbtnNotMust" runat="server" GroupName="kind" Text="选修课程" Checked="true" AutoPostBack="true" OnCheckedChanged="rbtnMust_CheckedChanged" />
        <asp:RadioButton ID="rbtnMust" runat="server" GroupName="kind" Text="必修课程" AutoPostBack="true" OnCheckedChanged="rbtnMust_CheckedChanged" /><br />
        课程：<asp:DropDownList ID="ddlCourseName" runat="server" AppendDataBoundItems="true" DataSourceID="odsCourse" DataValueField="CourseID" DataTextField="Name">
            <asp:ListItem Value="0">全部课程</asp:ListItem>
        </asp:DropDownList>
        <asp:ObjectDataSource ID="odsCourse" runat="server" TypeName="LMS.BFL.ExamQuestionBFL" SelectMethod="GetCourseID">
            <SelectParameters><asp:Parameter Name="strWhere" Type="String" DefaultValue="Deleted=0" /></SelectParameters>
        </asp:ObjectDataSource>
        课程名称：<asp:TextBox ID="txtCourseName" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
        <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
        <asp:GridView ID="gvAchievement" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" OnRowDataBound="gvAchievement_RowDataBound"
            EmptyDataText="没有考试成绩">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:BoundField DataField="Name" HeaderText="课程" />
                <asp:BoundField DataField="ExamMark" HeaderText="成绩" />
                <asp:BoundField DataField="ispass" HeaderText="是否通过" />
                <asp:BoundField DataField="ExamTime" HeaderText="考试时间" />
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
