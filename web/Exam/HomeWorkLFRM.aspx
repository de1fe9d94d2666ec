<%@ Page Language="C#" Inherits="Exam_HomeWorkLFRM" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>作业批阅</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        培训计划：<asp:DropDownList ID="ddlExamType" runat="server" AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="ddlExamType_SelectedIndexChanged1">
            <asp:ListItem Value="0">请选择</asp:ListItem>
        </asp:DropDownList>
        作业：<asp:DropDownList ID="ddlSubject" runat="server" AppendDataBoundItems="true">
            <asp:ListItem Value="0">请选择</asp:ListItem>
        </asp:DropDownList>
        日期：<input type="text" id="txtStartTime" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
        <asp:GridView ID="gvExam" runat="server" AutoGenerateColumns="false" DataKeyNames="UserID,HomeWorkID,ExamTime,ExamMark" AllowPaging="true" PageSize="10"
            OnRowCommand="gvExam_RowCommand" OnRowDataBound="gvExam_RowDataBound">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:BoundField DataField="UserID" HeaderText="学员" />
                <asp:TemplateField HeaderText="作业">
                    <ItemTemplate><asp:Label ID="lblName" runat="server" /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="ExamMark" HeaderText="成绩" />
                <asp:BoundField DataField="IsPass" HeaderText="批阅" />
                <asp:BoundField DataField="ExamTime" HeaderText="作业时间" />
                <asp:TemplateField HeaderText="操作">
                    <ItemTemplate><asp:LinkButton ID="ibtnLock" runat="server" Text="批阅" CommandName="lock" /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
