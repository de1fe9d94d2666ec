<%@ Page Language="C#" Inherits="Exam_AllSelectCourseLFRM" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>课程考试成绩</title>
    <style type="text/css">.hide { display: none; }</style>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <script type="text/javascript">
        function showWindow(url) {
            window.open(url, "", "width=800,height=600,scrollbars=yes,resizable=yes");
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="lblnum" runat="server" /><br />
        课程：<asp:DropDownList ID="ddlCourse" runat="server" AppendDataBoundItems="true">
            <asp:ListItem Value="0">全部课程</asp:ListItem>
        </asp:DropDownList>
        课程名称：<asp:TextBox ID="txtCourseName" runat="server" />
        是否通过：<asp:DropDownList ID="ddlPass" runat="server">
            <asp:ListItem Value="0">全部</asp:ListItem>
            <asp:ListItem Value="1">已通过</asp:ListItem>
            <asp:ListItem Value="2">未通过</asp:ListItem>
        </asp:DropDownList>
        考试时间：<input type="text" id="txtExamTimeStart" runat="server" />至<input type="text" id="txtExamTimeEnd" runat="server" />（yyyy-MM-dd）
        <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
        <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
        <asp:GridView ID="gvAchievement" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvAchievement_RowDataBound" OnRowCommand="gvAchievement_RowCommand"
            EmptyDataText="没有考试成绩">
            <Columns>
                <asp:BoundField DataField="UserID" HeaderText="考生" />
                <asp:BoundField DataField="Name" HeaderText="课程" />
                <asp:BoundField DataField="ExamMark" HeaderText="成绩" />
                <asp:BoundField DataField="ispass" HeaderText="是否通过" />
                <asp:BoundField DataField="ExamTime" HeaderText="考试时间" />
                <asp:TemplateField HeaderText="操作">
                    <ItemTemplate>
                        <asp:Label ID="lblUserId" runat="server" CssClass="hide" Text='<%# Eval("UserID") %>' />
                        <asp:Label ID="lblExamId" runat="server" CssClass="hide" Text='<%# Eval("ExamID") %>' />
                        <asp:LinkButton ID="lbtnCheck" runat="server" CommandName="check" Text="查看试卷" />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
