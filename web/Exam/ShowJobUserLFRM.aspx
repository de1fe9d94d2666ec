<%@ Page Language="C#" Inherits="Exam_ShowJobUserLFRM" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>面试阅卷</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        姓名：<asp:TextBox ID="txtName" runat="server" />
        面试：<asp:DropDownList ID="ddlJob" runat="server" AppendDataBoundItems="true">
            <asp:ListItem Value="0">请选择</asp:ListItem>
        </asp:DropDownList>
        开始日期：<input type="text" id="txtStartTime" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
        <asp:GridView ID="gvShowWrongQuestion" runat="server" AutoGenerateColumns="false" DataKeyNames="UserID,JobID,ExamTime"
            OnRowCommand="gvShowWrongQuestion_RowCommand" OnRowDataBound="gvShowWrongQuestion_RowDataBound" EmptyDataText="没有面试考生">
            <Columns>
                <asp:BoundField DataField="UserName" HeaderText="姓名" />
                <asp:BoundField DataField="UserID" HeaderText="身份证号" />
                <asp:BoundField DataField="Tel" HeaderText="联系电话" />
                <asp:BoundField DataField="ExamMark" HeaderText="客观题正确题数" />
                <asp:BoundField DataField="IsPass" HeaderText="是否通过" />
                <asp:BoundField DataField="ExamTime" HeaderText="面试时间" />
                <asp:TemplateField HeaderText="操作">
                    <ItemTemplate><asp:LinkButton ID="lbtnLock" runat="server" Text="阅卷" CommandName="add" /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
