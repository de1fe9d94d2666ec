<%@ Page Language="C#" Inherits="Exam_AdminLockUserMark" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>招聘考试成绩</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        考试：<asp:DropDownList ID="ddlExam" runat="server" />
        应聘岗位：<asp:TextBox ID="txtPostName" runat="server" />
        姓名：<asp:TextBox ID="txtName" runat="server" />
        结果：<asp:DropDownList ID="ddlPass" runat="server">
            <asp:ListItem Value="0">全部</asp:ListItem>
            <asp:ListItem Value="1">已通过</asp:ListItem>
            <asp:ListItem Value="2">未通过</asp:ListItem>
        </asp:DropDownList>
        考试日期：<input type="text" id="txtExamTimeStart" runat="server" /> 至 <input type="text" id="txtExamTimeEnd" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
        <asp:GridView ID="gvAchievement" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvAchievement_RowDataBound">
            <Columns>
                <asp:BoundField DataField="UserName" HeaderText="姓名" />
                <asp:BoundField DataField="JobName" HeaderText="考试" />
                <asp:BoundField DataField="Postion" HeaderText="应聘岗位" />
                <asp:BoundField DataField="ExamMark" HeaderText="成绩" />
                <asp:BoundField DataField="IsPass" HeaderText="结果" />
                <asp:BoundField DataField="ExamTime" HeaderText="考试时间" />
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
