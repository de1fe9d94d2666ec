<%@ Page Language="C#" Inherits="Exam_ExamMarkLFRM" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>阅卷</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        考试类型：<asp:DropDownList ID="ddlExamType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlExamType_SelectedIndexChanged">
            <asp:ListItem Value="0">请选择</asp:ListItem>
            <asp:ListItem Value="1">能力考试</asp:ListItem>
            <asp:ListItem Value="2">计划考试</asp:ListItem>
            <asp:ListItem Value="3">单独考试</asp:ListItem>
            <asp:ListItem Value="4">课程考试</asp:ListItem>
        </asp:DropDownList>
        考试：<asp:DropDownList ID="ddlSubject" runat="server" AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="ddlSubject_SelectedIndexChanged">
            <asp:ListItem Value="0">请选择</asp:ListItem>
        </asp:DropDownList>
        考试日期：<input type="text" id="txtStartTime" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
        <asp:GridView ID="gvExam" runat="server" AutoGenerateColumns="false" DataKeyNames="UserId,ExamID,ExamTime,ExamMark" AllowPaging="true" PageSize="10"
            OnRowCommand="gvExam_RowCommand" OnRowDataBound="gvExam_RowDataBound">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:BoundField DataField="UserId" HeaderText="考生" />
                <asp:TemplateField HeaderText="考试">
                    <ItemTemplate><asp:Label ID="lblName" runat="server" /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="ExamTime" HeaderText="考试时间" />
                <asp:BoundField DataField="state" HeaderText="阅卷" />
                <asp:BoundField DataField="ExamMark" HeaderText="成绩" />
                <asp:TemplateField HeaderText="操作">
                    <ItemTemplate><asp:LinkButton ID="ibtnLock" runat="server" Text="阅卷" CommandName="lock" /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
